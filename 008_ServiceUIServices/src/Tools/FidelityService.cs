namespace ServiceUI.Services.Tools
{
    /// <summary>
    /// Holds a single flag. It is registered scoped, so each scope has its own value.
    /// </summary>
    public class FidelityService
    {
        public FidelityService() { }

        public bool UserFidelityLoaded { get; set; }        
    }
}
