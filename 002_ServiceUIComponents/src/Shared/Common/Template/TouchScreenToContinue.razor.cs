namespace ServiceUI.Components.Shared.Common.Template;
using Microsoft.AspNetCore.Components;

public partial class TouchScreenToContinue : ComponentBase
{
    /// <summary>
    /// Shown as-is under the touch icon; null leaves the paragraph empty.
    /// </summary>
    [Parameter]
    public string TouchScreenText { get; set; }

    public string FontSize => "1em";
}
