using ServiceUI.Services.Configuration.UiConfiguration;
using Microsoft.Extensions.Options;
using System.Collections.Generic;

namespace ServiceUI.Services.Optin
{
    public class RotatingQrCodeScreen : IRotatingQrCodeScreen
    {
        private readonly UiConfiguration _uiConfiguration;
        private int currentIndex = 0;

        /// <summary>
        /// The view order is NewsLetter, GamesView, AvisView. DisplayOptin adds two of them. The
        /// list is fixed once built, so later configuration changes are ignored.
        /// </summary>
        public RotatingQrCodeScreen(IOptions<UiConfiguration> configuration)
        {
            _uiConfiguration = configuration.Value;
            List<OptInViews> liste = new();
            if (_uiConfiguration.DisplayOptin) liste.Add(OptInViews.NewsLetter);

            if (_uiConfiguration.DisplayGames) liste.Add(OptInViews.GamesView);

            if (_uiConfiguration.DisplayOptin) liste.Add(OptInViews.AvisView);
            ListView = liste;
        }

        private IReadOnlyList<OptInViews> ListView { get; init; }

        /// <summary>
        /// Each call returns the next view and advances. With both flags on it returns NewsLetter,
        /// GamesView, AvisView, NewsLetter, and so on. With an empty list it returns None.
        /// </summary>
        public OptInViews GetCurrentView()
        {
            OptInViews toReturn = OptInViews.None;

            if (ListView.Count > 0)
            {
                // The index is reset before reading, so it stays in range even when it was
                // incremented past the end.
                if (currentIndex >= ListView.Count)
                {
                    currentIndex = 0;
                }
                toReturn = ListView[currentIndex];
                currentIndex++;
            }

            return toReturn;
        }
    }
}
