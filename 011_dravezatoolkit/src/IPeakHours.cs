using System.Threading.Tasks;

namespace draveza.toolkit
{
    public interface IPeakHours
    {
        #region properties
        PeakHoursData? Data { get; set; }
        #endregion
        #region methods
        /// <summary>
        /// Asynchronously save the Peak hours data to a file. The default file folder is the configuration folder 
        /// It's the responsability of the child class to managed this
        /// </summary>
        /// <returns>A task boolean = true if successfull.</returns>
        Task<bool> Save();
        /// <summary>
        /// Evaluated at call time. ProgramsAccess treats any result other than Peak as off-peak.
        /// </summary>
        PeakHour CheckPeakHourNow();
        #endregion
    }
}
