using System.Collections.Generic;

namespace ServiceUI.Models.RouteConfiguration
{
    /// <summary>
    /// Events stays null, not empty, when it is missing from the loaded data.
    /// </summary>
    public class Step
    {
        public string Name { get; set; }

        public string Uri { get; set; }

        public List<StepEvent> Events { get; set; }
    }
}
