using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using ServiceUI.Components.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    public class DravezaButtonBase : DravezaButtonBaseComponent
    {

        [Parameter]
        public string Color { get; set; } = "font";

        [Parameter]
        public string BackgroundColor { get; set; } = "secondary";

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public bool AdaptativeText { get; set; } = true;

        [Parameter]
        public EventCallback<MouseEventArgs> OnClick { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();

        [Parameter]
        public ButtonStyle Style { get; set; }

        [Parameter]
        public bool StopPropagation { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                // Marks the first render. After that, the Disabled and Clickable setters request a
                // rerender, and not before.
                IsRendered = true;
            }
        }

        protected override Task OnClickInternal(MouseEventArgs e)
        {
            // Only runs through ButtonClickAsync, which applies the double-click guard. It awaits
            // the caller's OnClick with the same event args.
            return OnClick.InvokeAsync(e);
        }

        protected bool IsDisabled()
        {
            // Only true while Disabled is set and no click is in progress. During a running click
            // Clickable is false, so the disabled colours are not used.
            return Disabled && Clickable;
        }

        public string GetFontColor()
        {
            // Filled buttons always use "secondary" text and put Color (or "disabled") on the
            // background. Other styles keep BackgroundColor and apply Color or "disabled" to the
            // text.
            return Style == ButtonStyle.Filled ? "secondary" : (IsDisabled() ? "disabled" : Color);
        }

        public string GetBackgroundColor()
        {
            return Style == ButtonStyle.Filled ? (IsDisabled() ? "disabled" : Color) : BackgroundColor;
        }

        public string GetRadius()
        {
            // 330px on Circle is far larger than the button, so the corners fully round it.
            // Unknown styles fall back to 21.5px.
            return Style switch
            {
                ButtonStyle.Filled => "33px",
                ButtonStyle.Circle => "330px",
                _ => "21.5px",
            };
        }

        public string GetPadding()
        {
            return Style == ButtonStyle.Filled ? "0.2em 0.5em" : "0.1em 0.2em";
        }

        public string GetBorder()
        {
            return Style switch
            {
                ButtonStyle.None => "none",
                ButtonStyle.Outlined => "var(--font-color) 4px solid",
                ButtonStyle.Circle => "0.32em solid var(--btn-color)",
                _ => "var(--secondary-color) 8px solid",
            };
        }

        public string GetBoxShadow()
        {
            return Style == ButtonStyle.None ? "none" : "0px 7px 20px -10px var(--black),inset 0px 4px 22px -14px var(--black)";
        }

        public string FieldId
        {
            get
            {
                // Uses the caller's "id" attribute when one is passed. Otherwise each read builds
                // a new Guid, so two reads give two different ids.
                return UserAttributes?.ContainsKey("id") ?? false ? UserAttributes["id"].ToString() : $"kiss-button-{Guid.NewGuid()}";
            }
        }
    }
}
