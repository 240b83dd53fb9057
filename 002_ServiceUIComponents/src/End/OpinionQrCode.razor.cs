using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace ServiceUI.Components.End
{
	public class OpinionQrCodeBase : ServiceUIComponentBase
	{
		[Inject]
		private ILogger<OpinionQrCodeBase> Logger { get; set; }

		protected async Task Ignore()
		{

			try
			{

				IsLoading = true;
				Logger.LogInformation("User click on: Ignore Opinion");

				Logger.LogInformation("End Opinion");


				// Skipping the opinion step changes no transaction data. It only advances to the
				// next step.
				await NavigateToNextStep("Next");
			}
			catch (System.Exception e)
			{
				Logger.LogError(e, "Unable to ignore Opinion ");

				// A failure shows the unavailable page.
				GoToUnavailable("Ignore");
			}
		}
	}
}
