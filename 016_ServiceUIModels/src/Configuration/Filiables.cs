namespace ServiceUI.Models.Configuration
{
    /// <summary>
    /// Each display switch is false when it is not set.
    /// </summary>
    public class Filiables
    {
        public bool DisplayMyRevApp { get; set; }
        public bool DisplayGames { get; set; }
        public bool DisplayReview { get; set; }
    }

}
