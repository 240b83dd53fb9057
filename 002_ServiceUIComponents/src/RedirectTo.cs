using Microsoft.AspNetCore.Components;
using System;

namespace ServiceUI.Components
{
    public class RedirectTo : ComponentBase
    {
        [Inject]
        protected NavigationManager Navigation { get; set; }

        [Parameter]
        public string Uri { get; set; }

        protected override void OnInitialized()
        {
            // forceLoad true makes a full page load instead of client-side routing.
            Navigation.NavigateTo(Uri, true);

        }

    }
}
