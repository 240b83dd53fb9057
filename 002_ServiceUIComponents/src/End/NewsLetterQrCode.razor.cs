using draveza.model;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace ServiceUI.Components.End
{
	public class NewsLetterQrCodeBase : ServiceUIComponentBase
	{
		[Inject]
		private ILogger<NewsLetterQrCodeBase> Logger { get; set; }

		protected async Task Ignore()
		{
			if (!IsLoading)
			{
				try
				{
					IsLoading = true;
					Logger.LogInformation("User click on: Ignore NewsLetter");

					Logger.LogInformation("End NewsLetter");
					// Once the end page has cleared the transaction there is nothing to record.
					if (Context.CurrentTransaction != null)
					{
						// Declining the newsletter records the opt-in as not accepted.
						Context.CurrentTransaction.Optin = new OptinType()
						{
							Accepted = false
						};
					}

					// IsLoading is cleared once navigation completes.
					await NavigateToNextStep("Next");
				}
				catch (System.Exception e)
				{
					Logger.LogError(e, "Unable to ignore NewsLetter ");

					// A failure before navigation sends the customer to the unavailable page.
					GoToUnavailable("Ignore");
				}
				finally
				{
					IsLoading = false;
				}

			}
		}
	}
}
