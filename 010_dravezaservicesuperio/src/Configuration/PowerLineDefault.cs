using draveza.service.superio.Infrastructure.superIoBoard;

namespace draveza.service.superio.Configuration
{
    public class PowerLineDefault
    {
        /// <summary>
        /// Bit masks; an omitted key binds to 0, so no bit is set.
        /// </summary>
        public int UsedPowerLineMask { get; set; }
        public int SwitchToErrorMask { get; set; }
        public EIOCommand UnusedOutputForPowerLineStatusRefresh { get; set; }
    }
}
