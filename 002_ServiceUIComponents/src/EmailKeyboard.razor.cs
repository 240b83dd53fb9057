using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ServiceUI.Components
{
    /// <summary>
    /// E-mail entry on the virtual keyboard. The text is checked after every edit and returned
    /// through EndEmail.
    /// </summary>
    public class EmailKeyboardBase : ServiceUIComponentBase
    {
        [Inject] private IOptions<draveza.model.configuration.ui.SystemSettings> SystemOptions { get; set; }
        [Parameter] public EventCallback<EndEmailEventArgs> EndEmail { get; set; }

        // This InitialValue can be usefull when customer is using the service with its smartphone.
        [Parameter] public string InitialValue { get; set; }
        [Parameter] public EventCallback<string> EmailChanged { get; set; }

        protected string email;
        /// <summary>
        /// Used when the selected language has no MailKeyboardLayout configured.
        /// </summary>
        protected string KeyboardName { get; set; } = "qwerty-alphaNum";
        protected bool? emailIsInvalid;

        protected override void OnInitialized()
        {
            if (!string.IsNullOrWhiteSpace(InitialValue))
            {
                email = InitialValue;
            }

            // Settings are matched on the two-letter language name, such as "fr".
            var culture = SystemOptions.Value.CultureSettings.FirstOrDefault(s => s.Culture == ScopedGUIService.SelectedLanguage.TwoLetterISOLanguageName);
            if (culture != null && !string.IsNullOrWhiteSpace(culture.MailKeyboardLayout))
            {
                KeyboardName = culture.MailKeyboardLayout;
            }
        }
        protected async Task ValidateEmail()
        {
            await CheckEmailValidity();


            // CheckEmailValidity has just set emailIsInvalid, so only an address that matches the
            // pattern ends the step.
            if (!emailIsInvalid.GetValueOrDefault())
            {
                await EndEmail.InvokeAsync(new EndEmailEventArgs(true, email));
            }
        }

        protected async Task AddLetterToEmail(VirtualKeyboardItemClickedEventArgs item)
        {
            // Cleared before the edit and worked out again below.
            emailIsInvalid = null;
            var chara = item.KeyPressed.Value;
            if (chara == "Back")
            {
                if (!string.IsNullOrWhiteSpace(email))
                {
                    email = email[..^1];
                }
            }
            else
            {
                // Stored in lower case, though the check below ignores case anyway.
                email += chara.ToLower();
            }

            await CheckEmailValidity();
        }

        protected async Task AddQuickMailDomainAsync(string domain)
        {
            // A domain shortcut never starts an empty address.
            if (string.IsNullOrWhiteSpace(domain) || string.IsNullOrWhiteSpace(email))
            {
                return;
            }

            // Don't add twice the same domain
            if (domain.Contains('@') && email.Contains('@'))
            {
                return;
            }

            // Don't add '.com' >1 times
            if (domain == ".com" && email.EndsWith(".com", System.StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            email += domain.ToLower();
            await CheckEmailValidity();
        }

        protected async Task CancelMail()
        {
            await EndEmail.InvokeAsync(new EndEmailEventArgs(false, email));
        }

        private async Task CheckEmailValidity()
        {
            if (!string.IsNullOrWhiteSpace(email))
            {
                emailIsInvalid = !Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);

            }
            else
            {
                // Empty or whitespace counts as invalid, so an empty address can never be
                // submitted.
                emailIsInvalid = true;
            }

            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// IsValidated false means the user cancelled. Email holds the text typed so far in both cases.
    /// </summary>
    public record EndEmailEventArgs(bool IsValidated, string Email);
}
