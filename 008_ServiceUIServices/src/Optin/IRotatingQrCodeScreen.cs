namespace ServiceUI.Services.Optin
{
    /// <summary>
    /// The opt-in QR page shown on each visit, implemented by <see cref="RotatingQrCodeScreen"/>.
    /// </summary>
    public interface IRotatingQrCodeScreen
    {
        OptInViews GetCurrentView();
    }

    public enum OptInViews
    {
        None,
        NewsLetter,
        GamesView,
        AvisView
    }
}
