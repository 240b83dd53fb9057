using Microsoft.AspNetCore.Components;

namespace ServiceUI.Components
{
    public class AlreadyInsertedPopupBase : ServiceUIComponentBase
    {
        /// <summary>
        /// Reads the context on every access, so each re-render shows the latest inserted amount.
        /// </summary>
        protected decimal AlreadyInserted
        {
            get
            {
                return Context.AvailableAmount;
            }
        }

        [Parameter]
        public EventCallback OnReturn { get; set; }

        [Parameter]
        public EventCallback OnContinue { get; set; }
    }
}
