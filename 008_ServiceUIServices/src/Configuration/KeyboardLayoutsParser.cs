using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ServiceUI.Services.Configuration {
    /// <summary>
    /// Layouts are loaded once at construction, so files added later are not seen.
    /// </summary>
    public class KeyboardLayoutsParser : IKeyboardLayouts {
        private List<KeyboardLayout> _keyboardLayouts;
        private readonly ILogger<KeyboardLayoutsParser> _logger;

        public KeyboardLayoutsParser(ILogger<KeyboardLayoutsParser> logger)
        {
            _logger = logger;
            _keyboardLayouts = KeyBoardFactory.CreateKeyBoard();
        }

        public KeyboardLayout GetKeyboardLayout(string name)
        {
            // Exact, case-sensitive name match. Returns null when nothing matches, and with
            // duplicate names the first in the list wins.
            return _keyboardLayouts.Find(l => l.Name == name);
        }
    }
}
