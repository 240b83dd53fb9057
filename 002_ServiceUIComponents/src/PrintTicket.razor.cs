using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ServiceUI.Services.Configuration.UiConfiguration;
using draveza.model.configuration.ui;
using Microsoft.Extensions.Options;
using draveza.service.client.receipt;

using System.Net.Http;
using System.Linq;
namespace ServiceUI.Components
{
	/// <summary>
	/// Records the receipt choice (printer, email or none) on the current transaction, then hands
	/// control to Payer.
	/// </summary>
	public class ChooseTicketGenerationBase : ServiceUIComponentBase
	{
		#region Injecteds

		[Inject]
		private IReceiptClient ReceiptClient { get; set; }
        [Inject] 
		private ILogger<ChooseTicketGenerationBase> Logger { get; set; }
		[Inject] 
		protected IOptions<SystemSettings> SystemSettings { get; set; }

        [Inject]
        protected IOptions<UiConfiguration> UiCOnfiguration { get; set; }

        #endregion Injecteds

        #region Parameters

        [Parameter]
		public decimal BasketAmount { get; set; }
        [Parameter]
		public bool ShowEmailKeyboard { get; set; }
		[Parameter]
		public EventCallback GoBack { get; set; }
		[Parameter]
		public Func<Task> Payer { get; set; }
		
		#endregion Parameters

		#region Variables
		protected string email;
        protected bool printerAvailable;
        protected bool networkAvailable;
		#endregion Variables
		
		protected override async Task OnInitializedAsync()
		{
			try
			{
				Logger.LogInformation("Begin choose ticket generation");
				// This stays false until CheckWebService gets an OK response.
				networkAvailable = false;
                if(UiCOnfiguration.Value.DisplayPrintTicket)
				    printerAvailable = await ReceiptClient.IsPrintingAvailableAsync();
                else
					printerAvailable = false;
            }
			catch (Exception e)
			{
				Logger.LogError(e, "Error when contacting ReceiptClient for getting info of printing available");
                printerAvailable = false;
            }
		}

        //Method executed when user click on print ticket
        protected Task PrintReceipt()
        {
           // This is false when printing is disabled in the configuration or the availability
           // check threw.
           if(printerAvailable == false)
				return Task.CompletedTask;

            if (printerAvailable == true)
            {
                // Without a current transaction, nothing is recorded and Payer is not called, so
                // the customer stays on this screen.
                if (Context?.CurrentTransaction != null && UiCOnfiguration.Value.DisplayPrintTicket)
                {
                    Context.CurrentTransaction.ReceiptReclaimed = true;
                    Context.CurrentTransaction.ReceiptType = "Printer";
                    Logger.LogInformation("User click on: print receipt");
                    Logger.LogInformation("End choose ticket generation");
                    Payer?.Invoke();
                }
            }

			return Task.CompletedTask;
        }

        //Method executed when user click on enter email
        protected async Task EnterEmail()
        {
           
            Logger.LogInformation("User click on: enter email");
            ReinitBasketMail();
            ShowEmailKeyboard = true;
            await InvokeAsync(StateHasChanged);
            return;
        }

        //Method executed when user click on ignore receipt
        protected Task IgnoreReceipt()
        {
            // Payer is called even when there is no transaction to record the choice on.
            if (Context?.CurrentTransaction != null)
                Context.CurrentTransaction.ReceiptReclaimed = false;

            Logger.LogInformation("User click on: ignore ticket");
            Logger.LogInformation("End choose ticket generation");
            Payer?.Invoke();
            return Task.CompletedTask;
        }

        //Method executed at the end of entering email data
        protected Task OnEndEmail(EndEmailEventArgs e)
        {
			// When email entry is not validated, the transaction is left unchanged and Payer is
			// not called. Hiding the keyboard returns the customer to the receipt choice.
			if (e.IsValidated)
			{
				if (Context?.CurrentTransaction != null)
				{
					Context.CurrentTransaction.ReceiptReclaimed = true;
					Context.CurrentTransaction.ReceiptType = "Email";
					Context.CurrentTransaction.ReceiptEmail = e.Email;
					Context.CurrentTransaction.ReceiptEmailLocalSymbol = ScopedGUIService.SelectedLanguage.ThreeLetterISOLanguageName;
					// Only these two values are remapped before storing. Every other language name
					// is stored as returned.
					if (Context.CurrentTransaction.ReceiptEmailLocalSymbol == "cz")
						Context.CurrentTransaction.ReceiptEmailLocalSymbol = "ces";
					if (Context.CurrentTransaction.ReceiptEmailLocalSymbol == "mo")
						Context.CurrentTransaction.ReceiptEmailLocalSymbol = "ron";
				}
				Basket.ReceiptEmail = e.Email;
				Payer?.Invoke();
			}
			ShowEmailKeyboard = false;
			return Task.CompletedTask;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // This runs after the first render, so the page first shows with networkAvailable
                // false, and StateHasChanged then re-renders with the result.
                await CheckWebService();
                StateHasChanged();
            }
        }

        public async Task CheckWebService()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The URL of SystemSettings.CheckNetworkViaUrl must answer 200 for the network
                    // to count as reachable. Any other status leaves networkAvailable false, and a
                    // request failure is caught below.
                    var tasks = new[] { client.GetAsync(SystemSettings.Value.CheckNetworkViaUrl) };

                    await Task.WhenAll(tasks);

                    if (tasks.Select(t => t.Result).ToList().All(r => r.StatusCode == System.Net.HttpStatusCode.OK))
                    {
                        networkAvailable = true;
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                networkAvailable = false;
            }
        }
    }

}
