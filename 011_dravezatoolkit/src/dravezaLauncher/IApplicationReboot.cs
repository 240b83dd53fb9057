namespace draveza.toolkit.dravezaLauncher
{
    /// <summary>
    /// The reboot request file and the rebooted marker in the DRAVEZA root.
    /// </summary>
    public interface IApplicationReboot
    {
        bool Exists();
        bool RebootedExist();
        bool Create();
        bool Create(string requesterId);
        bool IsRebooted(out string requesterId);
        bool Remove();
        bool RemoveRebooted();
        string GetFilePath();
        string GetRebootedFilePath();
    }
}
