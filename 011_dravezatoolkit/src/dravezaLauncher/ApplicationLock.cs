using System;
using System.IO;

namespace draveza.toolkit.dravezaLauncher
{
    /// <summary>
    /// The application counts as locked while a .lock file exists in the root folder. The file
    /// holds only a newline.
    /// </summary>
    public class ApplicationLock : IApplicationLock
    {
        private readonly string _dravezaRoot;
        private static readonly string FileName = ".lock";

        public ApplicationLock(string dravezaRoot)
        {
            this._dravezaRoot = dravezaRoot;
        }

        public bool Exists()
        {
            return File.Exists(Path.Combine(_dravezaRoot, FileName));
        }

        public bool Create()
        {
            try
            {
                if (!Exists())
                {
                    File.WriteAllText(GetFilePath(), Environment.NewLine);
                }

                // Also returns true when the lock already existed. Any exception gives false
                // instead of propagating.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Remove()
        {
            try
            {
                if (Exists())
                {
                    File.Delete(GetFilePath());
                }

                // A missing lock file also counts as success.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetFilePath()
        {
            return Path.Combine(_dravezaRoot, FileName);
        }
    }
}
