using System.ComponentModel;

namespace ServiceUI.Services.Index
{
    /// <summary>
    /// The home panels shown in turn, implemented by <see cref="RotatingIndexScreen"/>.
    /// </summary>
    public interface IRotatingIndexScreen : INotifyPropertyChanged
    {
        IndexView CurrentView { get; set; }
        void StartTimer();
        void StopTimer();
    }

    /// <summary>
    /// The home panels; UiConfiguration.DisplayATLOrder names them.
    /// </summary>
    public enum IndexView
    {
        Hotline,
        ShortCycle,
        SmsNotif,
        EcoLabel,
        Notice_PriceIncreaser,
        Hotline_UK,
        Gift_Voucher,
        Prices_IR,
        Hotline_IR,
        Next_Level_Dryers_IR,
        Marketing,
        Teldazo
    }
}
