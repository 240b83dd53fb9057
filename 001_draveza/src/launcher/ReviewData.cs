using System;
using System.Text.Json.Serialization;

namespace draveza.launcher.actions
{
    public class ReviewData
    {
        public ReviewData(string actionId, ReviewResult status)
        {
            ActionId = actionId;
            Status = status.ToString();
            // The date is taken when the object is built, in month-day-year form, so the file name
            // shows that day and not the day the review is written.
            ExecutionDate = DateTime.Now.ToString("MM-dd-yyyy");
            ReviewGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Kept out of the JSON because it is built from other properties. The GUID keeps names
        /// distinct for the same action, status and day.
        /// </summary>
        [JsonIgnore]
        public string ReviewFileName => $"{ExecutionDate}_{ActionId}_{Status}_{ReviewGuid}.json";

        public Guid ReviewGuid { get; set; }

        public string ActionId { get; set; }
        public string Status { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }

        [JsonPropertyName("comment")]
        public string Comment { get; set; }

        public string ExecutionDate { get; private set; }
    }
}
