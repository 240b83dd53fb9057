using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace ServiceUI.Components.Shared
{
    public class StepIndicatorBase : ServiceUIComponentBase
    {
        /// <summary>
        /// Price is passed as text and shown as given. Nothing here parses or formats it.
        /// </summary>
        [Parameter]
        public string Price { get; set; }
        [Parameter]
        public int StepNumber { get; set; }
    }
}
