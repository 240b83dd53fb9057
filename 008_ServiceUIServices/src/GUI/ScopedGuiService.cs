using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using ServiceUI.Services.i18n.Abstractions;
using ServiceUI.Services.Tools;

namespace ServiceUI.Services.GUI;

/// <summary>
/// Holds one session's display state. Every setter goes through SetValue so that bound components
/// can react.
/// </summary>
public class ScopedGuiService : NotifyPropertyChangedBase, IScopedGuiService
{
    private double _mainContentBottomPaddingPercent = 2.7;
    private bool _isLoading = true;
    private bool _isTimeoutEnabled = true;
    private CultureInfo _selectedLanguage;
    private bool _hideBackButton;
    private bool _isApplyPadding = true;
    private bool _showLogoGalvaRio;
    private bool _showLogoWashMe;
    private bool _displayingPopup;
    private bool _displayLanguesBtn;
    private bool _displayCustomerServiceBtn = true;
    private bool _isPaying;
    /// <summary>
    /// Steps are unsigned, so they can never go negative; both start at 0.
    /// </summary>
    private uint _currentStep;
    private uint _workflowTotalStepsNb;

    private readonly NavigationManager _navigationManager;
    private readonly II18nService _i18n;

    public bool DisplayingPopup
    {
        get => _displayingPopup;
        set => SetValue(ref _displayingPopup, value);
    }

    public bool HideBackButton
    {
        get => _hideBackButton;
        set => SetValue(ref _hideBackButton, value);
    }

    public bool ShowLogoGalvaRio
    {
        get => _showLogoGalvaRio;
        set => SetValue(ref _showLogoGalvaRio, value);
    }

    public bool ShowLogoWashMe
    {
        get => _showLogoWashMe;
        set => SetValue(ref _showLogoWashMe, value);
    }

    public double MainContentBottomPaddingPercent
    {
        get => _mainContentBottomPaddingPercent;
        set => SetValue(ref _mainContentBottomPaddingPercent, value);
    }

    public bool IsPaying
    {
        get => _isPaying;
        set => SetValue(ref _isPaying, value);
    }

    public bool IsLoading
    {
        get => _isLoading;
        set => SetValue(ref _isLoading, value);
    }

    public bool DisplayLanguesBtn
    {
        get => _displayLanguesBtn;
        set => SetValue(ref _displayLanguesBtn, value);
    }

    public bool DisplayCustomerServiceBtn
    {
        get => _displayCustomerServiceBtn;
        set => SetValue(ref _displayCustomerServiceBtn, value);
    }

    public bool IsTimeoutEnabled
    {
        get => _isTimeoutEnabled;
        set => SetValue(ref _isTimeoutEnabled, value);
    }

    public uint CurrentStep
    {
        get => _currentStep;
        set => SetValue(ref _currentStep, value);
    }

    public uint WorkflowTotalStepsNb
    {
        get => _workflowTotalStepsNb;
        set => SetValue(ref _workflowTotalStepsNb, value);
    }

    /// <summary>
    /// Setting a culture also switches the i18n service to its two-letter code, dropping the
    /// region, e.g. fr-BE becomes "fr". The regional variant then comes from the i18n override
    /// list. A null value throws after the field has already been stored.
    /// </summary>
    public CultureInfo SelectedLanguage
    {
        get => _selectedLanguage;
        set
        {
            SetValue(ref _selectedLanguage, value);
            _i18n.Language = _selectedLanguage.TwoLetterISOLanguageName;
        }
    }

    public bool IsApplyPadding
    {
        get => _isApplyPadding;
        set => SetValue(ref _isApplyPadding, value);
    }

    public IList<CultureInfo> AvailableLanguages { get; set; } = new List<CultureInfo>();

    public ScopedGuiService(NavigationManager navigationManager, II18nService i18n)
    {
        _navigationManager = navigationManager;
        _i18n = i18n;

        // Removing the handler before adding it keeps a single subscription. On a fresh instance
        // the removal does nothing.
        _navigationManager.LocationChanged -= OnLocationChanged;
        _navigationManager.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Any navigation closes an open popup, so a popup never carries over to another page.
    /// </summary>
    private void OnLocationChanged(object origin, LocationChangedEventArgs e)
    {
        DisplayingPopup = false;
    }
}
