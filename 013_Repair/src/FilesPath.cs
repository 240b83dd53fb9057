namespace Repair
{
    /// <summary>
    /// Root directory that MidlePath and the file names are appended to.
    /// </summary>
    public class FilesPath
    {
        public string Path { get; }

        public FilesPath(string path)
        {
            Path = path;
        }
    }
}
