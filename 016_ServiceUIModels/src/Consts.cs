namespace ServiceUI.Models
{
    public static class Consts
    {
        /// <summary>
        /// These are static readonly, so callers read them at run time. The const members below are
        /// copied into callers when they compile.
        /// </summary>
        public static readonly string TechnicianCycleProgramId = "16";
        public static readonly int TechnicianCycleDuration = 5;
        public static readonly string CleanCycleProgramId = "17";
        public static readonly int CleanCycleDuration = 1;
        public const string Const_Receipt_Email_Method = "Email";
        public const string Const_Receipt_Printer_Method = "Printer";
        /// <summary>
        /// Day comes before month, so parse dates with this exact format.
        /// </summary>
        public static readonly string DateFormat = "dd/MM/yyyy";
        public static readonly string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
        public static readonly string IsTechnicianCycleParam = "isTechnicianCycle";
        public static readonly string IsCleanCycleParam = "isCleanCycle";

    }
}
