using ServiceUI.Models.RouteConfiguration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ServiceUI.Services.Serialization
{
    public class StepJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Step);

        /// <summary>
        /// Expects {"StepName": {"Url": "...", "Events": [...]}}. Only the first property is used,
        /// and an empty object gives null.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            if (obj.HasValues && obj.First is JProperty prop)
            {
                var step = new Step
                {
                    Name = prop.Name,
                };

                // If the value is not an object, the step carries only its Name. A missing Url
                // leaves Uri unset.
                if (prop.Value is JObject stepObj)
                {
                    if (stepObj.TryGetValue("Url", out var json_url))
                    {
                        step.Uri = json_url.Value<string>();
                    }
                    if (stepObj.TryGetValue("Events", out var json_evt) && json_evt is JArray)
                    {
                        // Events are parsed with JsonConvert defaults rather than the passed
                        // serializer, so its settings and converters do not apply. Events stay as
                        // initialised when absent or not an array.
                        step.Events = JsonConvert.DeserializeObject<List<StepEvent>>(json_evt.ToString());
                    }
                }
                return step;
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => throw new NotImplementedException("Not supposed to write json");
    }
}
