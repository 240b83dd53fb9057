namespace draveza.launcher
{
	public class DravezaConst
	{
		/// <summary>
		/// Callers pass these through ConfigurationHelper.ParsePath before use; the braces do not
		/// form a usable file path as written.
		/// </summary>
		public const string StopServicesScript = "{DravezaApp}/scripts/stop-services.sh";
		public const string StartServicesScript = "{DravezaApp}/scripts/start-services.sh";
		public const string StartBrowserScript = "{DravezaApp}/scripts/start-browser.sh";
		public const string RebootScript = "{DravezaApp}/scripts/reboot.sh";
		public const string ShutdownScript = "{DravezaApp}/scripts/shutdown.sh";
		public const string EnableTouchScriptPath = "{DravezaApp}/scripts/enable-touch.sh";
	}
}
