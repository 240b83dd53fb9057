using Microsoft.AspNetCore.Components;
using ServiceUI.Services.Configuration;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// Layered keyboard. Level keys and placeholder keys are handled here, and every other key goes
    /// to OnItemClicked.
    /// </summary>
    public class VirtualKeyboardBase : ServiceUIComponentBase
    {
        [Inject] protected IKeyboardLayouts LayoutsParser { get; set; }

        [Parameter] public EventCallback<VirtualKeyboardItemClickedEventArgs> OnItemClicked { get; set; }
        [Parameter] public string KeyboardLayoutName { get; set; } = "qwerty-alphaNum";

        // Selected level of the virtual keyboard (Down and Up using the dedicated keys)
        protected int CurrentLevel { get; set; }

        protected KeyboardLayout CurrentKeyboard { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The layout is loaded once, so a later change to KeyboardLayoutName does not reload
            // it.
            CurrentKeyboard = LayoutsParser.GetKeyboardLayout(KeyboardLayoutName);
        }



        protected async Task OnItemClickedInternal(KeyboardItem itemClicked)
        {
            switch (itemClicked.Value)
            {
                case "DwnLvl":
                    if (CurrentLevel > 0)
                    {
                        CurrentLevel--;
                    }
                    break;
                case "UpLvl":
                    if (CurrentLevel < CurrentKeyboard.Levels.Count - 1)
                    {
                        CurrentLevel++;
                    }
                    break;
                // Placeholder keys, so clicks on them are swallowed and never reach the parent.
                case "Empty":
                    break;
                case "Hidden":
                    break;
                default:
                    // Includes "Back", which the parent treats as a delete.
                    await OnItemClicked.InvokeAsync(new VirtualKeyboardItemClickedEventArgs(this, itemClicked));
                    break;
            }
        }
    }

    public record VirtualKeyboardItemClickedEventArgs(object Sender, KeyboardItem KeyPressed);

}
