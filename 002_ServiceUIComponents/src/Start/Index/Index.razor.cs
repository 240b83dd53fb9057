using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ServiceUI.Services.Index;

namespace ServiceUI.Components.Start.Index
{
    /// <summary>
    /// Start page at "/". It shows the current rotating panel inside one focusable container that
    /// takes touch, mouse and key input.
    /// </summary>
    [Layout(typeof(Shared.StepLayout))]
    [Route("/")]
    public class Index : IndexBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Until loading ends, only the loader is emitted. There is no container, so no touch
            // or key handlers exist yet.
            if (IsLoading)
            {
                // Sequence 40 is kept distinct from every other frame in this method, so the diff
                // never confuses the loader with a panel.
                builder.OpenComponent<Shared.Common.Loader>(40);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "index-content");
            builder.AddAttribute(2, "id", "atl");
            builder.AddAttribute(3, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyDown));
            // A tabindex of 0 makes the div focusable. Without it, the onkeydown handler above
            // never receives keys.
            builder.AddAttribute(4, "tabindex", "0");
            // A tap fires both onclick and onmouseup, so OnTouch and OnMouseUp can both run for
            // the same touch.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnTouch));
            builder.AddAttribute(6, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseUp));
            builder.AddAttribute(7, "b-4b789fzy3x");
            // MainPage is only assigned after this render completes, and never while the loader is
            // shown.
            builder.AddElementReferenceCapture(8, element => MainPage = element);

            // The touch prompt is looked up once per render and shared by whichever panel is
            // shown.
            var touchScreenText = GetString("index.touchscreentocontinue");

            // Each case keeps its own fixed sequence numbers, so switching views replaces the
            // child component instead of reusing it.
            switch (RotatingIndexScreen.CurrentView)
            {
                case IndexView.Hotline:
                    builder.OpenComponent<HotLine>(9);
                    builder.AddAttribute(10, "TouchScreenText", touchScreenText);
                    builder.AddAttribute(11, "Title", GetString("index.customersupport"));
                    builder.AddAttribute(12, "FreeNumberText", GetString("index.freeNumberText"));
                    // The configured number goes through string.Format with no arguments.
                    builder.AddAttribute(13, "NumberText", string.Format(UiCOnfiguration.Value.HotlineNumber));
                    builder.CloseComponent();
                    break;
                case IndexView.ShortCycle:
                    builder.OpenComponent<ShortCycle>(14);
                    builder.AddAttribute(15, "TouchScreenText", touchScreenText);
                    builder.AddAttribute(16, "Title", GetString("index.shortcycle"));
                    builder.AddAttribute(17, "Time", GetString("index.shortcycleTime"));
                    builder.CloseComponent();
                    break;
                case IndexView.SmsNotif:
                    builder.OpenComponent<SmsNotif>(18);
                    builder.AddAttribute(19, "TouchScreenText", touchScreenText);
                    // The localized text's {0} is filled with the delay. For example, "... {0}
                    // minutes ..." with a delay of 10 gives "... 10 minutes ...".
                    builder.AddAttribute(20, "Title", string.Format(GetString("index.smsalert"), UiOptions.Value.NotificationDelay));
                    builder.CloseComponent();
                    break;
                case IndexView.EcoLabel:
                    builder.OpenComponent<EcoLabel>(21);
                    builder.AddAttribute(22, "TouchScreenText", touchScreenText);
                    builder.AddAttribute(23, "Title", GetString("index.ecologicallaundry"));
                    builder.CloseComponent();
                    break;
                case IndexView.Notice_PriceIncreaser:
                    builder.OpenComponent<Notice_PriceIncrease>(24);
                    builder.AddAttribute(25, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Hotline_UK:
                    builder.OpenComponent<Hotline_UK>(26);
                    builder.AddAttribute(27, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Gift_Voucher:
                    builder.OpenComponent<Gift_Voucher_UK>(28);
                    builder.AddAttribute(29, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Prices_IR:
                    builder.OpenComponent<Prices_IR>(30);
                    builder.AddAttribute(31, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Next_Level_Dryers_IR:
                    builder.OpenComponent<Next_Level_Dryers_IR>(32);
                    builder.AddAttribute(33, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Hotline_IR:
                    builder.OpenComponent<Hotline_IR>(34);
                    builder.AddAttribute(35, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Marketing:
                    builder.OpenComponent<Marketing>(36);
                    builder.AddAttribute(37, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
                case IndexView.Teldazo:
                    builder.OpenComponent<Teldazo>(38);
                    builder.AddAttribute(39, "TouchScreenText", touchScreenText);
                    builder.CloseComponent();
                    break;
            }

            // A CurrentView with no case still renders the empty container, which keeps taking
            // touches and keys.
            builder.CloseElement();
        }
    }
}
