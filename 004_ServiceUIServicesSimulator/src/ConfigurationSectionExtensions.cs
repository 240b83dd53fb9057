using System.Linq;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceUI.Services.Simulator
{
    public static class ConfigurationSectionExtensions
    {
        /// <summary>
        /// Binds a section into an existing object through Newtonsoft.Json, so that the object's
        /// [JsonProperty] names apply (the configuration binder knows only the C# names). Nothing
        /// is bound into a null target.
        /// </summary>
        public static void BindJsonNet(this IConfigurationSection section, object target)
        {
            if (target == null || !section.Exists())
            {
                return;
            }

            JsonConvert.PopulateObject(ToJson(section).ToString(), target);
        }

        private static JToken ToJson(IConfigurationSection section)
        {
            var children = section.GetChildren().ToList();
            if (children.Count == 0)
            {
                return new JValue(section.Value);
            }

            if (children.All(c => int.TryParse(c.Key, out _)))
            {
                return new JArray(children.OrderBy(c => int.Parse(c.Key)).Select(ToJson));
            }

            return new JObject(children.Select(c => new JProperty(c.Key, ToJson(c))));
        }
    }
}
