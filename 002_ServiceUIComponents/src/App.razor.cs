using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using ServiceUI.Components.Shared;

namespace ServiceUI.Components
{
    /// <summary>
    /// Root component. The whole app sits in a div whose cursor style comes from CursorSetting.
    /// </summary>
    public class App : AppBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor can diff renders; keep them constant.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "cursor:" + CursorSetting + ";");
            builder.OpenComponent<Router>(2);
            builder.AddAttribute(3, "AppAssembly", typeof(App).Assembly);
            builder.AddAttribute(4, "PreferExactMatches", true);
            builder.AddAttribute(5, "Found", (RenderFragment<RouteData>)(routeData => content =>
            {
                content.OpenComponent<RouteView>(6);
                content.AddAttribute(7, "RouteData", routeData);
                content.AddAttribute(8, "DefaultLayout", typeof(MainLayout));
                content.CloseComponent();
            }));
            // Any unknown route redirects to the root instead of showing a not-found page.
            builder.AddAttribute(9, "NotFound", (RenderFragment)(content =>
            {
                content.OpenComponent<RedirectTo>(10);
                content.AddAttribute(11, "Uri", "/");
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
