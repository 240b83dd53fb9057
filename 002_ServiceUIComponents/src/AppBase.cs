using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using ServiceUI.Services.Tools;

namespace ServiceUI.Components
{
    public class AppBase : ServiceUIComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSruntime { get; set; }
        [Inject] private IIsAliveService IsAliveService { get; set; }		
        [Inject] private ILogger<AppBase> Logger { get; set; }	
        protected string CursorSetting => GUIService.Cursor;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Detaching before attaching keeps a repeated initialisation from subscribing the same
            // handler twice.
            GUIService.PropertyChanged -= OnGuiServicePropertyChangedAsync;
            GUIService.PropertyChanged += OnGuiServicePropertyChangedAsync;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                try
                {
                    // The script side keeps this reference so it can call IsAlive. JS interop is
                    // only available once the component has rendered, so this runs on the first
                    // render only.
                    var objRef = DotNetObjectReference.Create(this);
                    await JSruntime.InvokeVoidAsync("saveRef", objRef);
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Unable to save Blazor App reference in JS for IsAlive service");
                }
            }
        }

        /// <summary>
        /// Called from the browser through the saved reference. It stamps the last successful check
        /// in UTC.
        /// </summary>
        [JSInvokable]
        public Task IsAlive()
        {
            if (IsAliveService != null)
            {
                IsAliveService.LastCheck = DateTime.UtcNow;
            }
            return Task.CompletedTask;
        }
        
        public void Dispose()
        {
            GUIService.PropertyChanged -= OnGuiServicePropertyChangedAsync;
        }
        /// <summary>
        /// This is async void because it is an event handler. InvokeAsync moves the re-render onto
        /// the renderer's context, whichever thread raised the event.
        /// </summary>
        public async void OnGuiServicePropertyChangedAsync(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            await InvokeAsync(StateHasChanged);
        }
    }
}
