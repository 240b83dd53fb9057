using System.Text.Json;

namespace draveza.model.configuration.velbeTro
{
    /// <summary>
    /// Neither member has an initializer, so each stays null unless the JSON supplies it.
    /// </summary>
    public class VelbetroConfigurationData
    {
        public Settings Settings { get; set; }
        public Counter Counter { get; set; }
    }
}
