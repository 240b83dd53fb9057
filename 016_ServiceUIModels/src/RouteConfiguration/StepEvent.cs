namespace ServiceUI.Models.RouteConfiguration
{
    /// <summary>
    /// Both values are kept exactly as they appear in the loaded data.
    /// </summary>
    public class StepEvent
    {
        public string Id { get; set; }

        public string GoTo { get; set; }
    }
}
