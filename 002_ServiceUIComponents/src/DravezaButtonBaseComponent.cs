using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    public abstract class DravezaButtonBaseComponent : ServiceUIComponentBase
    {
        private bool _clickable = true;
        private bool _disabled;
        /// <summary>
        /// Capacity 1. It makes the check of Disabled/Clickable and the reset of Clickable atomic
        /// between concurrent clicks.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        protected abstract Task OnClickInternal(MouseEventArgs e);

        /// <summary>
        /// Is the button active or not
        /// </summary>
        [Parameter]
        public bool Disabled
        {
            get => _disabled;
            set
            {
                _disabled = value;
                if (IsRendered)
                {
                    // Marshalled through InvokeAsync because this setter can run off the
                    // renderer's thread.
                    InvokeAsync(StateHasChanged);
                }
            }
        }

        [Inject]
        private ILogger<DravezaButtonBaseComponent> Logger { get; set; }
        
        protected bool IsRendered { get; set; } = false;

        /// <summary>
        /// After click it is required to wait before clicking again
        /// </summary>
        protected bool Clickable
        {
            get => _clickable;
            set
            {
                _clickable = value;
                if (IsRendered)
                {
                    // Called from the Task.Run finally block, so the rerender must go through
                    // InvokeAsync.
                    InvokeAsync(StateHasChanged);
                }
            }
        }
        
        /// <summary>
        /// When button clicked
        /// </summary>
        public virtual async Task ButtonClickAsync(MouseEventArgs e)
        {
            // double clic non prise en compte
            await _lock.WaitAsync();
            // A click is ignored when the button is disabled or a previous click has not finished.
            if (!Disabled && Clickable)
            {
                Clickable = false;
                // Released before the handler runs, so the lock is never held while user code
                // executes.
                _lock.Release();
                // The handler runs detached. ButtonClickAsync returns at once, and handler
                // exceptions are logged, never rethrown to the caller.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await InvokeAsync(async () => await OnClickInternal(e));
                    }
                    catch (Exception x)
                    {
                        Logger.LogError(x, $"Error on {nameof(ButtonClickAsync)} ");

                    }
                    finally
                    {
                        // Runs even when the handler fails, so the button always becomes clickable
                        // again.
                        await _lock.WaitAsync();
                        Clickable = true;
                        _lock.Release();
                    }
                });
            }
            else
            {
                _lock.Release();
            }
        }
    }
}
