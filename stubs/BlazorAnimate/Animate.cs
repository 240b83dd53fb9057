// Stand-in for the BlazorAnimate component library (not served here). Only what the kiosk pages
// use: the Animate component with its Animation, Duration, Class and ChildContent parameters, and
// the six animations they name. It renders the child content inside a div that plays the
// animation once, with the keyframes of wwwroot/animate.css
// (_content/BlazorAnimate/animate.css).
using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorAnimate
{
    public interface IAnimation
    {
        string Name { get; }
    }

    public static class Animations
    {
        private sealed record Animation(string Name) : IAnimation;

        public static IAnimation ZoomIn { get; } = new Animation("zoom-in");
        public static IAnimation ZoomOutUp { get; } = new Animation("zoom-out-up");
        public static IAnimation SlideLeft { get; } = new Animation("slide-left");
        public static IAnimation SlideRight { get; } = new Animation("slide-right");
        public static IAnimation SlideUp { get; } = new Animation("slide-up");
        public static IAnimation FlipLeft { get; } = new Animation("flip-left");
    }

    public class Animate : ComponentBase
    {
        [Parameter] public IAnimation Animation { get; set; }
        [Parameter] public TimeSpan? Duration { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var name = Animation?.Name ?? Animations.ZoomIn.Name;
            var seconds = (Duration ?? TimeSpan.FromSeconds(0.8)).TotalSeconds.ToString(CultureInfo.InvariantCulture);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"{Class} animate animate-{name}".Trim());
            builder.AddAttribute(2, "style", $"animation: animate-{name} {seconds}s ease both;");
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
