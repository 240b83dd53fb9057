using draveza.model;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace ServiceUI.Components
{
    /// <summary>
    /// Shows the cash view when IsCash is true, the card view otherwise. Distinct sequence numbers
    /// make a switch replace the component rather than reuse it.
    /// </summary>
    public class InsertMoney : InsertMoneyBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "insert-money-content");
            builder.AddAttribute(2, "b-cnhkiytha4");
            if (IsCash)
            {
                builder.OpenComponent<InsertCash>(3);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<InsertCreditCard>(4);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
