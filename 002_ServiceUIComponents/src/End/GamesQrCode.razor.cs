using draveza.model;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace ServiceUI.Components.End
{
	/// <summary>
	/// Skip handler for the game step. Skipping records the customer's opt-in as declined before
	/// moving on.
	/// </summary>
	public class GamesQrCodeBase : ServiceUIComponentBase
	{
		[Inject]
		private ILogger<GamesQrCodeBase> Logger { get; set; }

		protected async Task Ignore()
		{
			// Clicks that arrive while IsLoading is set are ignored.
			if (!IsLoading)
			{
				try
				{
					IsLoading = true;
					Logger.LogInformation("User click on: Ignore Games");
					Logger.LogInformation("End Games");
					// Once the end page has cleared the transaction there is nothing to record.
					if (Context.CurrentTransaction != null)
					{
						Context.CurrentTransaction.Optin = new OptinType()
						{
							Accepted = false
						};
					}

					await NavigateToNextStep("Next");
				}
				catch (System.Exception e)
				{
					Logger.LogError(e, "Unable to ignore Games ");

					GoToUnavailable("Ignore");
				}
				finally
				{
					// Runs once the navigation task has finished.
					IsLoading = false;
				}

			}
		}
	}
}
