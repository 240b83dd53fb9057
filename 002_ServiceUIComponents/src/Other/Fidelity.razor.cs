namespace ServiceUI.Components.Other;

using draveza.toolkit.extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using Services.Configuration.UiConfiguration;

public class FidelityBase : ServiceUIComponentBase
{
    /// <summary>
    /// Raised by the skip button; where the customer goes next depends on what is bound.
    /// </summary>
    [Parameter]
    public EventCallback Ignore { get; set; }
}
