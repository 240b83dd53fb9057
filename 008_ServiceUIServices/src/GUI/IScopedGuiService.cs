using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace ServiceUI.Services.GUI;

/// <summary>
/// One session's display state, implemented by <see cref="ScopedGuiService"/>.
/// </summary>
public interface IScopedGuiService : INotifyPropertyChanged
{
    bool DisplayingPopup { get; set; }
    bool HideBackButton { get; set; }
    bool ShowLogoGalvaRio { get; set; }
    bool ShowLogoWashMe { get; set; }
    /// <summary>
    /// A percentage, not pixels.
    /// </summary>
    double MainContentBottomPaddingPercent { get; set; }
    bool IsPaying { get; set; }
    bool IsLoading { get; set; }
    bool DisplayLanguesBtn { get; set; }
    bool DisplayCustomerServiceBtn { get; set; }
    bool IsTimeoutEnabled { get; set; }
    /// <summary>
    /// StepIndicator counts steps from 1 and marks this one current.
    /// </summary>
    uint CurrentStep { get; set; }
    /// <summary>
    /// StepIndicator draws one dot per step; 0 draws none.
    /// </summary>
    uint WorkflowTotalStepsNb { get; set; }
    CultureInfo SelectedLanguage { get; set; }
    bool IsApplyPadding { get; set; }
    IList<CultureInfo> AvailableLanguages { get; set; }
}
