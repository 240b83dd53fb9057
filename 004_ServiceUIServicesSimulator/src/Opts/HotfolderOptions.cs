namespace ServiceUI.Services.Simulator.Opts
{
    /// <summary>
    /// Flags read by the hotfolder simulator for SMS and email.
    /// </summary>
    public class HotfolderOptions: ServiceBaseOptions
    {
        public bool CanSendSMS { get; set; }
        public bool CanSendEmail { get; set; }
    }
}
