using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Base for popups. It only adds a ChildContent slot to ServiceUIComponentBase.
    /// </summary>
    public class DravezaPopupBase : ServiceUIComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
    }
}
