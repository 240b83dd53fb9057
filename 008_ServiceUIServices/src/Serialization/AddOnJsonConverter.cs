using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceUI.Models.Configuration;
using System;

namespace ServiceUI.Services.Serialization
{
    /// <summary>
    /// Reads a single-property object as name and price, e.g. {"Wax": 4.5} gives Name "Wax" and
    /// Price 4.5.
    /// </summary>
    public class AddOnJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(AddOn);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            // Only the first property is read and the rest are ignored. An empty object gives
            // null, and a non-numeric value throws.
            if (obj.HasValues && obj.First is JProperty prop)
            {
                return new AddOn { Name = prop.Name, Price = prop.Value.Value<decimal>() };
            }

            return null;
        }

        /// <summary>
        /// This converter is read-only.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => throw new NotImplementedException("Not supposed to write json");
    }
}
