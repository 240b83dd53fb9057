using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ServiceUI.Components.Shared;
using ServiceUI.Services.Optin;

namespace ServiceUI.Components
{
    /// <summary>
    /// Routed page at /optin: the opt-in QR page that OptInBase picked for this visit.
    /// </summary>
    [Layout(typeof(StepLayout))]
    [Route("/optin")]
    public class OptIn : OptInBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // While loading, only the loader is drawn; the return skips the view choice.
            if (IsLoading)
            {
                __builder.OpenComponent<ServiceUI.Components.Shared.Common.Loader>(0);
                __builder.CloseComponent();
                return;
            }

            // A value outside these three cases draws nothing. Each view has its own sequence
            // number, so switching views replaces the component.
            switch (SelectedEndView)
            {
                case OptInViews.NewsLetter:
                    __builder.OpenComponent<ServiceUI.Components.End.NewsLetterQrCode>(1);
                    __builder.CloseComponent();
                    break;
                case OptInViews.GamesView:
                    __builder.OpenComponent<ServiceUI.Components.End.GamesQrCode>(2);
                    __builder.CloseComponent();
                    break;
                case OptInViews.AvisView:
                    __builder.OpenComponent<ServiceUI.Components.End.OpinionQrCode>(3);
                    __builder.CloseComponent();
                    break;
            }
        }
    }
}
