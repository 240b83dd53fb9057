using Microsoft.AspNetCore.Components.Rendering;

namespace ServiceUI.Components.Shared.Common
{
    /// <summary>
    /// Progress of the order: one dot per workflow step, the current one marked, and the price so
    /// far. StepNumber counts from 1.
    /// </summary>
    public class StepIndicator : ServiceUI.Components.Shared.StepIndicatorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // WorkflowTotalStepsNb is a uint; a total of 0 draws no dots.
            var total = (int)ScopedGUIService.WorkflowTotalStepsNb;
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "step-indicator");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "step-indicator-steps");
            for (var step = 1; step <= total; step++)
            {
                __builder.OpenElement(4, "span");
                // Steps before StepNumber are done, the equal one current; e.g. StepNumber 2 of 4
                // gives done, current, plain, plain.
                __builder.AddAttribute(5, "class", step == StepNumber ? "step-dot step-current" : step < StepNumber ? "step-dot step-done" : "step-dot");
                __builder.AddContent(6, step);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "step-indicator-price");
            __builder.AddAttribute(9, "id", "step-indicator-price");
            // Price is shown as given, with no formatting here.
            __builder.AddContent(10, Price);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
