namespace draveza.supervisor;

public class DravezaConst
{
    /// <summary>
    /// "{DravezaApp}" is a placeholder that ConfigurationHelper.ParsePath resolves before a script
    /// is launched.
    /// </summary>
    public const string StopServicesScript = "{DravezaApp}/scripts/stop-services.sh";
    public const string StartServicesScript = "{DravezaApp}/scripts/start-services.sh";
    public const string RebootScript = "{DravezaApp}/scripts/reboot.sh";
    public const string ShutdownScript = "{DravezaApp}/scripts/shutdown.sh";
}
