namespace draveza.toolkit.dravezaLauncher
{
    /// <summary>
    /// The launcher's lock file in the DRAVEZA root.
    /// </summary>
    public interface IApplicationLock
    {
        bool Exists();
        bool Create();
        bool Remove();
        string GetFilePath();
    }
}
