using Newtonsoft.Json;
using System;

namespace ServiceUI.Models
{
    /// <summary>
    /// Loads and saves one JSON settings file of type T with Newtonsoft.Json.
    /// </summary>
    public abstract class ConfigurationParserBase<T> : IConfigurationParser<T> where T : IConfiguration
    {
        private string _configurationFilePath;
        public T Data { get; set; }
        public string ConfigurationFilePath { get; set; }

        public virtual bool Open(string configurationFilePath)
        {
            try
            {
                if (System.IO.File.Exists(configurationFilePath))
                {
                    var jsonData = System.IO.File.ReadAllText(configurationFilePath);
                    Data = JsonConvert.DeserializeObject<T>(jsonData);
                    ConfigurationFilePath = configurationFilePath;
                    return true;
                }

                // Remember the requested path so a later Save can create the file and its folder.
                _configurationFilePath = configurationFilePath;
                Data = default;
                ConfigurationFilePath = null;
            }
            catch (Exception)
            {
                // A read or parse error leaves the remembered path unchanged, and Open returns
                // false.
                Data = default;
                ConfigurationFilePath = null;
            }

            return false;
        }

        public virtual bool Save()
        {
            try
            {
                var filePath = ConfigurationFilePath;
                // The remembered path is used only when no file was opened. If neither path is
                // set, the write throws and Save returns false.
                if (string.IsNullOrWhiteSpace(filePath)
                    && !string.IsNullOrWhiteSpace(_configurationFilePath))
                {
                    filePath = _configurationFilePath;
                    if (!string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(filePath))
                        && !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
                    }
                }


                // Null properties are left out of the written file.
                var jsonData = JsonConvert.SerializeObject(Data, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Formatting.Indented
                });
                System.IO.File.WriteAllText(filePath, jsonData);

                return true;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine($"ConfigurationParserBase save() error: {ex.StackTrace}");
            }

            return false;
        }
    }
}
