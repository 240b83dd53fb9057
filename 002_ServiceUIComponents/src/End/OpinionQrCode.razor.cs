using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace ServiceUI.Components.End
{
	public class OpinionQrCodeBase : ServiceUIComponentBase
	{
		[Inject]
		private ILogger<OpinionQrCodeBase> Logger { get; set; }

		protected Task Ignore()
		{

			try
			{

				IsLoading = true;
				Logger.LogInformation("User click on: Ignore Opinion");

				Logger.LogInformation("End Opinion");


				// Skipping the opinion step changes no transaction data. It only advances to the
				// next step.
				return NavigateToNextStep("Next");
			}
			catch (System.Exception e)
			{
				Logger.LogError(e, "Unable to ignore Opinion ");

				// A synchronous failure shows the unavailable page and returns a completed task.
				GoToUnavailable("Ignore");
			}

			return Task.CompletedTask;
		}
	}
}
