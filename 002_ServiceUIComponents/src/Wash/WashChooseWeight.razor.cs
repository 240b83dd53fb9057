using BlazorAnimate;
using draveza.model.configuration.Machines;
using Microsoft.AspNetCore.Components;
using ServiceUI.Components.Shared;
using ServiceUI.Components.Shared.Common;
using ServiceUI.Models;
using ServiceUI.Models.Configuration;
using ServiceUI.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ServiceUI.Components.Wash
{
    /// <summary>
    /// Washer selection step: lists every machine grouped by load weight. Depending on the selected
    /// mode, a tap starts a technician cycle, a clean cycle or a normal wash for that machine.
    /// </summary>
    [Route("/washchooseweight")]
    [Layout(typeof(StepLayout))]
    public class WashChooseWeight : WashChooseWeightBase
	{
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // While loading, only the loader renders. WeightList, Basket and the cycle data are
            // not read until loading ends.
            if (IsLoading == true)
            {
                __builder.OpenComponent(0, typeof(Loader));
                __builder.CloseComponent();
            }
            else
            {
                string cssClass = string.Empty;

                //add top padding if any finished machine has no running technician clean cycle
                foreach (WeightData item in WeightList)
                {
                    foreach (MachineUI machine in item.Machines)
                    {
                        // Reservation is read whenever a machine reports unavailable, so every
                        // unavailable machine must carry a non-null Reservation. This check does
                        // not look at IsDisabled, so disabled machines must also satisfy it.
                        if (!machine.IsMachineAvailable() && machine.Reservation.ReservationEndDateTime < DateTime.Now)
                        {
                            // A technician clean cycle counts as running from its Time until
                            // Consts.CleanCycleDuration minutes later. With a duration of 30 and a
                            // start at 10:00, it matches until just before 10:30. Only a cycle of
                            // type TechnicianCleanCycle for this same machine Id suppresses the
                            // padding.
                            var cleanMachine = CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.FirstOrDefault(x =>
                                x.Type == TechCleaningCycleEnum.CleanCycle &&
                                x.MachineId == machine.Id &&
                                x.Time.AddMinutes(Consts.CleanCycleDuration) > DateTime.Now);

                            if (cleanMachine == null)
                            {
                                cssClass = "pt-20";
                                // This break leaves only the machine loop; the weight loop keeps
                                // scanning. That scan can only assign the same value again, so the
                                // result does not change.
                                break;
                            }
                        }
                    }
                }

                // Header price preconditions: when Basket.Machine is set, the price comes from the
                // first machine of SelectedWeight, not from Basket.Machine. That first machine
                // must exist and must have at least one program. An empty machine list gives null,
                // so the Programs access throws NullReferenceException. An empty program list
                // makes Min throw InvalidOperationException. With no basket machine the header
                // shows the formatted zero amount.
                var price = Basket.Machine is null
                    ? GUIService.GetFormattedAmount(0.0m)
                    : GUIService.GetFormattedAmount(SelectedWeight.Machines.FirstOrDefault().Programs.Select(x => x.Price).Min());
                {
                    // The overlay is emitted before the main content so it stacks over the page.
                    // The bulb buttons open it, and the red cross closes it.
                    if (IsShowCreaseRemovalMessage == true)
                    {
                        // Every element carries the scope attribute, because the component's
                        // isolated CSS selectors only match elements that have it. New markup
                        // needs the same attribute to be styled.
                        __builder.AddMarkupContent(1, "<div class=\"dryer-crease-removal-bg\" b-mfj018uppm></div>\n        ");
                        __builder.OpenElement(2, "div");
                        __builder.AddAttribute(3, "class", "dryer-crease-removal-message");
                        __builder.AddAttribute(4, "b-mfj018uppm");
                        __builder.AddMarkupContent(5, "<img class=\"dryer-crease-removal-bulb-img-vertical\" src=\"images/newDesign/straight light bulb.png\" b-mfj018uppm>\n            ");
                        __builder.OpenElement(6, "img");
                        __builder.AddAttribute(7, "class", "dryer-crease-removal-bulb-img-close");
                        __builder.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<System.Threading.Tasks.Task>(async () =>
                        {
                            await HideCreaseRemovalMessage();
                            return;
                        })));
                        __builder.AddAttribute(9, "src", "images/newDesign/red cross.png");
                        __builder.AddAttribute(10, "b-mfj018uppm");
                        __builder.CloseElement(); // img
                        __builder.AddMarkupContent(11, "\n            ");
                        __builder.OpenElement(12, "span");
                        __builder.AddAttribute(13, "class", "dryer-crease-removal-bulb-img-content");
                        __builder.AddAttribute(14, "b-mfj018uppm");
                        __builder.AddContent(15, GetString("cleaning.cycle.information.1"));
                        __builder.AddMarkupContent(16, "\n                <br b-mfj018uppm>\n                <br b-mfj018uppm>\n                ");
                        // The hotline is built as "+", the prefix, a space and the number, so
                        // prefix 33 with number "123 456" gives "+33 123 456". The interpolated
                        // result is then used as a format string with no arguments. A brace in
                        // either value makes string.Format throw FormatException.
                        __builder.AddContent(17, ServiceUIComponentBase.FormatIfContainsPlaceholder(GetString("cleaning.cycle.information.2"), new object[] { string.Format($"+{LocalizationInformation.Value.PhonePrefix} {UiCOnfiguration.Value.HotlineNumber}") }));
                        __builder.AddMarkupContent(18, "\n                <br b-mfj018uppm>");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    // This content div and the body container opened below surround all three mode
                    // branches. Their closes at the end must stay after the branches.
                    __builder.OpenElement(19, "div");
                    __builder.AddAttribute(20, "class", "wash-choose-weight-content");
                    __builder.AddAttribute(21, "b-mfj018uppm");
                    __builder.AddMarkupContent(22, "<img class=\"wash-choose-weight-top-image\" src=\"images/newDesign/CHOIX_POIDS.png\" asp-append-version=\"true\" b-mfj018uppm>\n\n        ");
                    __builder.OpenComponent(23, typeof(ServiceUI.Components.Shared.Common.StepIndicator));
                    // Step 1 of the flow, showing the price worked out above.
                    __builder.AddAttribute(24, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(price));
                    __builder.AddAttribute(25, "StepNumber", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(1));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(26, "\n\n        ");
                    __builder.OpenComponent(27, typeof(ServiceUI.Components.Shared.Common.PerimeterAndSpiral));
                    __builder.CloseComponent();
                    // The technician entry button exists only when the configuration enables it.
                    // It is shown in every mode, including while a cycle mode is active.
                    if (UiCOnfiguration.Value.TechnicianCycle == true)
                    {
                        __builder.OpenElement(28, "div");
                        __builder.AddAttribute(29, "class", "technician-cycle");
                        __builder.AddAttribute(30, "b-mfj018uppm");
                        __builder.OpenElement(31, "button");
                        __builder.AddAttribute(32, "class", "technician-cycle-btn");
                        __builder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(TechnicianCycleClick)));
                        __builder.AddAttribute(34, "b-mfj018uppm");
                        __builder.CloseElement(); // button
                        __builder.CloseElement(); // div
                    }
                    __builder.OpenElement(35, "div");
                    __builder.AddAttribute(36, "class", "wash-choose-weight-body-container");
                    __builder.AddAttribute(37, "b-mfj018uppm");
                    // The three modes are exclusive and checked in this order. If both flags are
                    // true, technician mode wins and the clean-cycle list is not shown.
                    if (IsTechnicianCycleSelected == true)
                    {
                        __builder.OpenElement(38, "div");
                        __builder.AddAttribute(39, "class", "wash-choose-weight-body-title");
                        __builder.AddAttribute(40, "b-mfj018uppm");
                        __builder.OpenElement(41, "span");
                        __builder.AddAttribute(42, "b-mfj018uppm");
                        __builder.AddContent(43, GetString("washchooseweight.technician-cycle-title"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(44, "\n                ");
                        __builder.OpenElement(45, "div");
                        __builder.AddAttribute(46, "class", "wash-choose-component-container");
                        __builder.AddAttribute(47, "b-mfj018uppm");
                        __builder.OpenComponent<BlazorAnimate.Animate>(48);
                        __builder.AddAttribute(49, "Class", "animation");
                        __builder.AddAttribute(50, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                        __builder.AddAttribute(51, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.4))));
                        __builder.AddAttribute(52, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                        {
                            __builder2.OpenElement(53, "div");
                            // When no padding is needed, cssClass is empty and the class string
                            // ends with a space, which the browser ignores.
                            __builder2.AddAttribute(54, "class", "wash-choose-weight-body-container-button " + cssClass);
                            __builder2.AddAttribute(55, "b-mfj018uppm");
                            __builder2.OpenElement(56, "div");
                            __builder2.AddAttribute(57, "b-mfj018uppm");
                            __builder2.OpenElement(58, "div");
                            __builder2.AddAttribute(59, "class", "row btn-row");
                            __builder2.AddAttribute(60, "b-mfj018uppm");
                            // The same sequence numbers repeat on every loop pass, and no key is
                            // set. The diff therefore matches buttons by position, so reordering
                            // WeightList updates buttons in place rather than moving them.
                            foreach (var weight in WeightList)
                            {
                                foreach (MachineUI machine in weight.Machines)
                                {
                                    __builder2.OpenElement(61, "div");
                                    __builder2.AddAttribute(62, "class", "wash-choose-weight-body-container-button-weight");
                                    __builder2.AddAttribute(63, "b-mfj018uppm");
                                    // The bulb appears only for a machine that is unavailable, not
                                    // disabled, past its reservation end, and without a running
                                    // technician clean cycle. This is the same test as the padding
                                    // scan, plus the IsDisabled check. Nothing in this method
                                    // triggers a re-render when a reservation end passes, so the
                                    // bulb shows up only on the next render after that moment.
                                    if (!machine.IsMachineAvailable() && !machine.IsDisabled && machine.Reservation.ReservationEndDateTime < DateTime.Now)
                                    {
                                        var cleanMachine = CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.FirstOrDefault(x =>
                                            x.Type == TechCleaningCycleEnum.CleanCycle &&
                                            x.MachineId == machine.Id &&
                                            x.Time.AddMinutes(Consts.CleanCycleDuration) > DateTime.Now);

                                        if (cleanMachine == null)
                                        {
                                            __builder2.OpenElement(64, "div");
                                            __builder2.AddAttribute(65, "b-mfj018uppm");
                                            __builder2.OpenElement(66, "img");
                                            __builder2.AddAttribute(67, "class", "dryer-crease-removal-bulb-img");
                                            __builder2.AddAttribute(68, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<System.Threading.Tasks.Task>(async () =>
                                            {
                                                await ShowCreaseRemovalMessage();
                                                return;
                                            })));
                                            __builder2.AddAttribute(69, "src", "images/newDesign/inclined light bulb.png");
                                            __builder2.AddAttribute(70, "b-mfj018uppm");
                                            __builder2.CloseElement(); // img
                                            __builder2.CloseElement(); // div
                                        }
                                    }
                                    // Only available, enabled machines get a click handler. Every
                                    // other machine still renders a button showing its weight, but
                                    // with Available false, no OnclickFunc and the unavailable
                                    // label instead of the machine number.
                                    if (machine.IsMachineAvailable() && !machine.IsDisabled)
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(71);
                                        // The lambda captures the foreach variables. Since each
                                        // iteration gets its own variable, every button selects
                                        // its own weight and machine rather than the last one in
                                        // the list.
                                        __builder2.AddAttribute(72, "OnclickFunc", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => { return TechnicianCycleSelectMachineAsync(weight, machine); })));
                                        __builder2.AddAttribute(73, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(74, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("wash.machineNumber") + machine.Id));
                                        __builder2.AddAttribute(75, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                        // Text shrinking follows the same flag that adds the
                                        // clean-cycle button below the list in normal mode. The
                                        // two must stay in step if either changes.
                                        __builder2.AddAttribute(76, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    else
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(77);
                                        __builder2.AddAttribute(78, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(79, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("washchooseweight.unavailable")));
                                        __builder2.AddAttribute(80, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                                        __builder2.AddAttribute(81, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    __builder2.CloseElement(); // div
                                }
                            }
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                        }
                        ));
                        __builder.CloseComponent();
                        __builder.CloseElement(); // div
                        __builder.AddMarkupContent(82, "\n                ");
                        __builder.OpenElement(83, "div");
                        __builder.AddAttribute(84, "class", "technician-cycle-action-container");
                        __builder.AddAttribute(85, "b-mfj018uppm");
                        __builder.OpenElement(86, "div");
                        __builder.AddAttribute(87, "class", "technician-cycle-action-button");
                        __builder.AddAttribute(88, "b-mfj018uppm");
                        // Leaves technician mode through TechnicianCleanCycleCancel. It is the
                        // only exit button this branch renders.
                        __builder.OpenComponent(89, typeof(ServiceUI.Components.Shared.DravezaButton));
                        __builder.AddAttribute(90, "id", "technician-cycle-action-cancel-1");
                        __builder.AddAttribute(91, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("washchooseweight.technician-cycle-action-ignore")));
                        __builder.AddAttribute(92, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                        __builder.AddAttribute(93, "Color", "primary");
                        __builder.AddAttribute(94, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(TechnicianCleanCycleCancel))));
                        __builder.CloseComponent();
                        __builder.CloseElement(); // div
                        __builder.CloseElement(); // div
                    }
                    else if (IsCleanCycleSelected == true)
                    {
                        __builder.OpenElement(95, "div");
                        __builder.AddAttribute(96, "class", "wash-choose-weight-body-title");
                        __builder.AddAttribute(97, "b-mfj018uppm");
                        __builder.OpenElement(98, "span");
                        __builder.AddAttribute(99, "b-mfj018uppm");
                        __builder.AddContent(100, GetString("washchooseweight.clean-cycle-title"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(101, "\n                ");
                        __builder.OpenElement(102, "div");
                        __builder.AddAttribute(103, "class", "wash-choose-component-container");
                        __builder.AddAttribute(104, "b-mfj018uppm");
                        __builder.OpenComponent<BlazorAnimate.Animate>(105);
                        __builder.AddAttribute(106, "Class", "animation");
                        __builder.AddAttribute(107, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                        __builder.AddAttribute(108, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.4))));
                        __builder.AddAttribute(109, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                        {
                            __builder2.OpenElement(110, "div");
                            __builder2.AddAttribute(111, "class", "wash-choose-weight-body-container-button " + cssClass);
                            __builder2.AddAttribute(112, "b-mfj018uppm");
                            __builder2.OpenElement(113, "div");
                            __builder2.AddAttribute(114, "b-mfj018uppm");
                            __builder2.OpenElement(115, "div");
                            __builder2.AddAttribute(116, "class", "row btn-row");
                            __builder2.AddAttribute(117, "b-mfj018uppm");
                            foreach (var weight in WeightList)
                            {
                                foreach (MachineUI machine in weight.Machines)
                                {
                                    __builder2.OpenElement(118, "div");
                                    __builder2.AddAttribute(119, "class", "wash-choose-weight-body-container-button-weight");
                                    __builder2.AddAttribute(120, "b-mfj018uppm");
                                    if (!machine.IsMachineAvailable() && !machine.IsDisabled && machine.Reservation.ReservationEndDateTime < DateTime.Now)
                                    {
                                        var cleanMachine = CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.FirstOrDefault(x =>
                                            x.Type == TechCleaningCycleEnum.CleanCycle &&
                                            x.MachineId == machine.Id &&
                                            x.Time.AddMinutes(Consts.CleanCycleDuration) > DateTime.Now);

                                        if (cleanMachine == null)
                                        {
                                            __builder2.OpenElement(121, "div");
                                            __builder2.AddAttribute(122, "b-mfj018uppm");
                                            __builder2.OpenElement(123, "img");
                                            __builder2.AddAttribute(124, "class", "dryer-crease-removal-bulb-img");
                                            __builder2.AddAttribute(125, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<System.Threading.Tasks.Task>(async () =>
                                            {
                                                await ShowCreaseRemovalMessage();
                                                return;
                                            })));
                                            __builder2.AddAttribute(126, "src", "images/newDesign/inclined light bulb.png");
                                            __builder2.AddAttribute(127, "b-mfj018uppm");
                                            __builder2.CloseElement(); // img
                                            __builder2.CloseElement(); // div
                                        }
                                    }
                                    if (machine.IsMachineAvailable() && !machine.IsDisabled)
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(128);
                                        // In clean-cycle mode the tap confirms a clean cycle on
                                        // that machine. Like technician mode, these buttons show
                                        // no price.
                                        __builder2.AddAttribute(129, "OnclickFunc", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => { return ConfirmYesCleanCycleClickAsync(weight, machine); })));
                                        __builder2.AddAttribute(130, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(131, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("wash.machineNumber") + machine.Id));
                                        __builder2.AddAttribute(132, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                        __builder2.AddAttribute(133, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    else
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(134);
                                        __builder2.AddAttribute(135, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(136, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("washchooseweight.unavailable")));
                                        __builder2.AddAttribute(137, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                                        __builder2.AddAttribute(138, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    __builder2.CloseElement(); // div
                                }
                            }
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                        }
                        ));
                        __builder.CloseComponent();
                        __builder.CloseElement(); // div
                        __builder.AddMarkupContent(139, "\n                ");
                        // This footnote is fixed text, not looked up through GetString, and
                        // appears only in clean-cycle mode.
                        __builder.AddMarkupContent(140, "<div b-mfj018uppm><span class=\"service-gratuit\" b-mfj018uppm>* Service gratuit</span></div>");
                    }
                    else
                    {
                        __builder.OpenElement(141, "div");
                        __builder.AddAttribute(142, "class", "wash-choose-weight-body-title");
                        __builder.AddAttribute(143, "b-mfj018uppm");
                        __builder.OpenElement(144, "span");
                        __builder.AddAttribute(145, "b-mfj018uppm");
                        __builder.AddContent(146, GetString("washchooseweight.title"));
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(147, "\n                ");
                        __builder.OpenElement(148, "div");
                        __builder.AddAttribute(149, "class", "wash-choose-component-container");
                        __builder.AddAttribute(150, "b-mfj018uppm");
                        __builder.OpenComponent<BlazorAnimate.Animate>(151);
                        __builder.AddAttribute(152, "Class", "animation");
                        __builder.AddAttribute(153, "Animation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<BlazorAnimate.IAnimation>(BlazorAnimate.Animations.ZoomOutUp));
                        // The normal list animates for 0.8 seconds, twice as long as the 0.4
                        // seconds used in both cycle modes.
                        __builder.AddAttribute(154, "Duration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.TimeSpan>>(new System.Nullable<System.TimeSpan>(System.TimeSpan.FromSeconds(0.8))));
                        __builder.AddAttribute(155, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                        {
                            __builder2.OpenElement(156, "div");
                            __builder2.AddAttribute(157, "class", "wash-choose-weight-body-container-button " + cssClass);
                            __builder2.AddAttribute(158, "b-mfj018uppm");
                            __builder2.OpenElement(159, "div");
                            __builder2.AddAttribute(160, "b-mfj018uppm");
                            __builder2.OpenElement(161, "div");
                            __builder2.AddAttribute(162, "class", "row btn-row");
                            __builder2.AddAttribute(163, "b-mfj018uppm");
                            foreach (var weight in WeightList)
                            {
                                foreach (MachineUI machine in weight.Machines)
                                {
                                    // The minimum is computed for every machine, including
                                    // unavailable and disabled ones, because the unavailable
                                    // button also shows a price. Every machine therefore needs at
                                    // least one program, or Min throws InvalidOperationException.
                                    // For example, programs priced 3.50, 4.00 and 5.20 display
                                    // 3.50.
                                    decimal machineMinPrice = machine.Programs.Select(x => x.Price).Min();
                                    __builder2.OpenElement(164, "div");
                                    __builder2.AddAttribute(165, "class", "wash-choose-weight-body-container-button-weight");
                                    __builder2.AddAttribute(166, "b-mfj018uppm");
                                    if (!machine.IsMachineAvailable() && !machine.IsDisabled && machine.Reservation.ReservationEndDateTime < DateTime.Now)
                                    {
                                        var cleanMachine = CurrentTechCleaningCycleParser.Data.CurrentTechCleaningCycles.FirstOrDefault(x =>
                                            x.Type == TechCleaningCycleEnum.CleanCycle &&
                                            x.MachineId == machine.Id &&
                                            x.Time.AddMinutes(Consts.CleanCycleDuration) > DateTime.Now);

                                        if (cleanMachine == null)
                                        {
                                            __builder2.OpenElement(167, "div");
                                            __builder2.AddAttribute(168, "b-mfj018uppm");
                                            __builder2.OpenElement(169, "img");
                                            __builder2.AddAttribute(170, "class", "dryer-crease-removal-bulb-img");
                                            __builder2.AddAttribute(171, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Func<System.Threading.Tasks.Task>(async () =>
                                            {
                                                await ShowCreaseRemovalMessage();
                                                return;
                                            })));
                                            __builder2.AddAttribute(172, "src", "images/newDesign/inclined light bulb.png");
                                            __builder2.AddAttribute(173, "b-mfj018uppm");
                                            __builder2.CloseElement(); // img
                                            __builder2.CloseElement(); // div
                                        }
                                    }
                                    if (machine.IsMachineAvailable() && !machine.IsDisabled)
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(174);
                                        // Only this mode passes a price to the button, and a tap
                                        // selects the machine through ChooseWeight.
                                        __builder2.AddAttribute(175, "OnclickFunc", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => { return ChooseWeight(weight, machine); })));
                                        __builder2.AddAttribute(176, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(177, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GUIService.GetFormattedAmount(machineMinPrice)));
                                        __builder2.AddAttribute(178, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("wash.machineNumber") + machine.Id));
                                        __builder2.AddAttribute(179, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                        __builder2.AddAttribute(180, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    else
                                    {
                                        __builder2.OpenComponent<BtnWhiteBlue>(181);
                                        __builder2.AddAttribute(182, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(weight.Weight));
                                        __builder2.AddAttribute(183, "Price", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GUIService.GetFormattedAmount(machineMinPrice)));
                                        __builder2.AddAttribute(184, "MachineInfo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("washchooseweight.unavailable")));
                                        __builder2.AddAttribute(185, "Available", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                                        __builder2.AddAttribute(186, "ReduceTextSize", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(UiCOnfigurationCleaningCycle));
                                        __builder2.CloseComponent();
                                    }
                                    __builder2.CloseElement(); // div
                                }
                            }
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                            __builder2.CloseElement(); // div
                        }
                        ));
                        __builder.CloseComponent();
                        __builder.CloseElement(); // div
                        // The clean-cycle entry button is offered only in normal mode, and only
                        // when UiCOnfigurationCleaningCycle is true.
                        if (UiCOnfigurationCleaningCycle)
                        {
                            __builder.OpenElement(187, "div");
                            __builder.AddAttribute(188, "class", "technician-cycle-action-container custom-technician-cycle-container");
                            __builder.AddAttribute(189, "b-mfj018uppm");
                            __builder.OpenElement(190, "div");
                            __builder.AddAttribute(191, "class", "technician-cycle-action-button");
                            __builder.AddAttribute(192, "b-mfj018uppm");
                            __builder.OpenComponent(193, typeof(ServiceUI.Components.Shared.DravezaButton));
                            __builder.AddAttribute(194, "id", "technician-cycle-action-cancel-5");
                            __builder.AddAttribute(195, "Text", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GetString("washchooseweight.clean-cycle-button")));
                            __builder.AddAttribute(196, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ServiceUI.Components.Shared.ButtonStyle>(ServiceUI.Components.Shared.ButtonStyle.Filled));
                            __builder.AddAttribute(197, "Color", "primary");
                            __builder.AddAttribute(198, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(CleanCycleClick))));
                            __builder.CloseComponent();
                            __builder.CloseElement(); // div
                            __builder.CloseElement(); // div
                        }
                    }
                }
                // Closes the body container opened before the mode branches.
                __builder.CloseElement(); // div
                // Closes the content div opened before the overlay check, ending the non-loading
                // markup.
                __builder.CloseElement(); // div
            }
        }
    }
}
