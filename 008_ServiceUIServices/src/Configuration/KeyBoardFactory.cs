using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ServiceUI.Services.Configuration {
    /// <summary>
    /// These records only carry the file name and its content through the query below.
    /// </summary>
    abstract record None{}
    record LayoutEntry<TKey, TValue>(TKey key, TValue layout) : None;
    record FileEntry<TA, TB>(TA fileName, TB fileContent) : None;
    
    public static class KeyBoardFactory {
        private const string KEYBOARD_LAYOUT_FILE_PATTERN = "layout-*.json";
        public const string KEYBOARD_LAYOUTS_FOLDER_NAME = "Configuration/KeyboardLayouts"; 
        
        /// <summary>
        /// Loads every layout-*.json file in the folder. Directory.GetFiles returns no guaranteed
        /// order, so the reversed order depends on the file system. A missing folder throws, and a
        /// file holding JSON null adds a null entry.
        /// </summary>
        public static List<KeyboardLayout> CreateKeyBoard() =>
            Directory.GetFiles(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, KEYBOARD_LAYOUTS_FOLDER_NAME), KEYBOARD_LAYOUT_FILE_PATTERN)
                .Reverse().Select(file => new FileEntry<string, string>(file, File.ReadAllText(file)))
                .Select(a => new LayoutEntry<FileEntry<string, string>, KeyboardLayout>(a, JsonConvert.DeserializeObject<KeyboardLayout>(a.fileContent)))
                .Select(a => a.layout)
                .ToList();
    }
}
