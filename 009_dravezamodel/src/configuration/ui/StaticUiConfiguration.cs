namespace draveza.model.configuration.ui
{
    public class StaticUiConfiguration : DravezaConfigurationModelBase
    {
        /// <summary>
        /// A backing field stays null when its key is absent or set to null. The getters then
        /// supply defaults: true for each flag, 5 for NotificationDelay and an empty HotlineNumber,
        /// so they never return null.
        /// </summary>
        private bool? _displayOptin;
        private bool? _displayPromoCode;
        private bool? _displaySmsNotif;
        private bool? _displayHotline;
        private string _hotlineNumber;
        private int? _notificationDelay;
        private bool? _displayIndexLyeEcolo;
        /// <summary>
        /// This property has no backing field, so it defaults to false rather than true.
        /// </summary>
        public bool DisplayPrintTicket { get; set; }
        public bool? DisplayOptin
        {
            get { return _displayOptin ?? true; }
            set { _displayOptin = value; }
        }
        public bool? DisplayPromoCode
        {
            get { return _displayPromoCode ?? true; }
            set { _displayPromoCode = value; }
        }
        public bool? DisplaySmsNotif
        {
            get { return _displaySmsNotif ?? true; }
            set { _displaySmsNotif = value; }
        }
        public bool? DisplayHotline
        {
            get { return _displayHotline ?? true; }
            set { _displayHotline = value; }
        }
        public string HotlineNumber
        {
            get { return _hotlineNumber ?? string.Empty; }
            set { _hotlineNumber = value; }
        }
        public int? NotificationDelay
        {
            get { return _notificationDelay ?? 5; }
            set { _notificationDelay = value; }
        }
        public bool? DisplayIndexLyeEcolo
        {
            get { return _displayIndexLyeEcolo ?? true; }
            set { _displayIndexLyeEcolo = value; }
        }
    }
}
