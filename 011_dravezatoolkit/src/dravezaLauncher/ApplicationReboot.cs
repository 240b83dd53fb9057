using System;
using System.IO;

namespace draveza.toolkit.dravezaLauncher
{
    /// <inheritdoc />
    public class ApplicationReboot : IApplicationReboot
    {
        /// <summary>
        /// The .reboot file requests a reboot and holds the requester id. This class only reads and
        /// deletes .rebooted and never writes it.
        /// </summary>
        private static readonly string FileName = ".reboot";
        private static readonly string RebootedFileName = ".rebooted";
        private readonly string _dravezaRoot;

        /// <summary>
        /// Ctor.
        /// Construct a new application restarter object
        /// </summary>
        /// <param name="dravezaRoot">The DRAVEZA root path</param>
        public ApplicationReboot(string dravezaRoot)
        {
            _dravezaRoot = dravezaRoot;
        }

        /// <inheritdoc />
        public bool Exists()
        {
            return File.Exists(GetFilePath());
        }

        /// <inheritdoc />
        public bool RebootedExist()
        {
            return File.Exists(GetRebootedFilePath());
        }

        /// <inheritdoc />
        public bool Create()
        {
            // Writes a newline in place of a requester id.
            return Create(Environment.NewLine);
        }

        /// <inheritdoc />
        public bool Create(string requesterId)
        {
            try
            {
                // An existing request is not overwritten, so the first requester id is kept. True
                // is returned either way; any exception gives false.
                if (!Exists())
                {
                    File.WriteAllText(GetFilePath(), requesterId);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <inheritdoc />
        public bool IsRebooted(out string requesterId)
        {
            // requesterId stays null whenever false is returned, including when the file exists
            // but cannot be read.
            requesterId = null;
            if (!RebootedExist()) return false;
            try
            {
                requesterId = File.ReadAllText(GetRebootedFilePath());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <inheritdoc />
        public bool Remove()
        {
            try
            {
                if (Exists())
                {
                    File.Delete(GetFilePath());
                }

                // A missing .reboot file counts as success.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <inheritdoc />
        public bool RemoveRebooted()
        {
            try
            {
                if (RebootedExist())
                {
                    File.Delete(GetRebootedFilePath());
                }

                // A missing .rebooted file counts as success.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <inheritdoc />
        public string GetFilePath()
        {
            return Path.Combine(_dravezaRoot, FileName);
        }

        /// <inheritdoc />
        public string GetRebootedFilePath()
        {
            return Path.Combine(_dravezaRoot, RebootedFileName);
        }
    }
}
