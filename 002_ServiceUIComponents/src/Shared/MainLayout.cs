namespace ServiceUI.Components.Shared
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using ServiceUI.Services.Tools;
    
    public partial class MainLayout : MainLayoutBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Renders only the page Body, with no surrounding markup.
            __builder.AddContent(0, Body);
        }
    }
}
