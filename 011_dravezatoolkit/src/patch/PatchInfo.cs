using System;
using System.Collections.Generic;
using System.Globalization;

namespace draveza.toolkit.patch
{
    /// <summary>
    /// Patch name structure
    /// [name]_[type]_[minimumVersion]_[newVersion]_[planedInstallationDate]_[actualInstallationDate]
    /// Example :
    /// patch_script_1.8.0_1.9.0_2022-01-10_2022-01-10-17:56:45
    /// </summary>
    public class PatchInfo
    {
        #region Constants

        public static readonly string PLANED_DATE_FORMAT = "yyyy-MM-dd";
        public static readonly string ACTUAL_DATE_FORMAT = "yyyy-MM-dd-HH:mm:ss";
        public static readonly string TOKEN_SEPARATOR = "_";

        #endregion
        
        /// <summary>
        /// Full path to the patch archive
        /// </summary>
        public string FullPath { get; set; }
        /// <summary>
        /// Name of the patch. Unique identifier
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Type of the patch. Must be a PatchType
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Minimum supported version by the patch
        /// </summary>
        public string MinimumVersion { get; set; }
        /// <summary>
        /// Version that will be installed with this patch
        /// </summary>
        public string NewVersion { get; set; }
        /// <summary>
        /// Date when the patch is planned to be installed
        /// </summary>
        /// <see cref="PLANED_DATE_FORMAT" />
        public DateTime PlanedInstallationDate { get; set; }
        /// <summary>
        /// Date when the patch as been really installed
        /// </summary>
        /// /// <see cref="ACTUAL_DATE_FORMAT" />
        public DateTime ActualInstallationDate { get; set; }

        /// <summary>
        /// Create a PatchInfo from a file name. File name is parsed following
        /// the defined structure in the class description.
        /// </summary>
        /// <param name="fileName">Name of the patch archive</param>
        /// <returns>PatchInfo built from the information given into the archive name</returns>
        /// <exception cref="Exception">If one information is missing or invalid</exception>
        public static PatchInfo ParseFileName(string fileName)
        {
            // Fields are split on '_', so no field may contain one. "my_patch_script_..." would
            // give Name "my" and Type "patch". Tokens after the sixth are ignored.
            var tokens = fileName.Split(TOKEN_SEPARATOR);
            // Only five tokens are required; the sixth, the actual installation date, is optional.
            if (tokens.Length < 5)
            {
                throw new Exception(
                    "Invalid patch file name : at least 5 tokens must be present : fileName : " + fileName);
            }

            PatchInfo patchInfo = new PatchInfo();
            patchInfo.Name = tokens[0];
            patchInfo.Type = tokens[1];
            patchInfo.MinimumVersion = tokens[2];
            patchInfo.NewVersion = tokens[3];

            // Exact invariant parsing: "2022-01-10" is accepted, but "2022-1-10" throws.
            if (!DateTime.TryParseExact(tokens[4], PLANED_DATE_FORMAT, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var planedDate))
            {
                throw new Exception("Invalid patch file name : invalid planed date : fileName " + fileName +
                                    ", planed date : " + tokens[4]);
            }

            patchInfo.PlanedInstallationDate = planedDate;

            // A missing or empty sixth token (a name ending in "_") means not yet installed, so
            // ActualInstallationDate stays default(DateTime).
            if (tokens.Length > 5 && !string.IsNullOrEmpty(tokens[5]))
            {
                if (!DateTime.TryParseExact(tokens[5], ACTUAL_DATE_FORMAT, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out var actualDate))
                {
                    throw new Exception("Invalid patch file name : invalid actual date : fileName " + fileName +
                                        ", actual date : " + tokens[5]);
                }

                patchInfo.ActualInstallationDate = actualDate;
            }

            return patchInfo;
        }

        /// <summary>
        /// Archive names carry only the first four fields. Both dates stay default, and any further
        /// tokens are ignored.
        /// </summary>
        public static PatchInfo ParsePatchArchiveName(string archiveName)
        {
            var tokens = archiveName.Split(TOKEN_SEPARATOR);
            if (tokens.Length < 4)
            {
                throw new Exception("Invalid patch archive name : at least 4 tokens must be present : " + archiveName);
            }

            PatchInfo patchInfo = new PatchInfo();
            patchInfo.Name = tokens[0];
            patchInfo.Type = tokens[1];
            patchInfo.MinimumVersion = tokens[2];
            patchInfo.NewVersion = tokens[3];
            return patchInfo;
        }

        /// <summary>
        /// Build a file name from the current PatchInfo. Uses the same structure as ParseFileName
        /// </summary>
        /// <returns>Name of the file if no property is missing. Null otherwise</returns>
        public string GetFileName()
        {
            // Returns null if any required field is empty, so callers must check before using the
            // name.
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }

            if (string.IsNullOrEmpty(Type))
            {
                return null;
            }

            if (string.IsNullOrEmpty(MinimumVersion))
            {
                return null;
            }

            if (string.IsNullOrEmpty(NewVersion))
            {
                return null;
            }

            // default(DateTime), 0001-01-01, counts as unset.
            if (PlanedInstallationDate == default)
            {
                return null;
            }

            // An uninstalled patch yields a trailing separator,
            // "patch_script_1.8.0_1.9.0_2022-01-10_", which ParseFileName reads back as having no
            // actual date.
            string actualDate =
                ActualInstallationDate == default ? string.Empty : ActualInstallationDate.ToString(ACTUAL_DATE_FORMAT);

            return string.Join(TOKEN_SEPARATOR, new List<string>()
            {
                Name,
                Type,
                MinimumVersion,
                NewVersion,
                PlanedInstallationDate.ToString(PLANED_DATE_FORMAT),
                actualDate
            });
        }
    }
}
