namespace draveza.service.payment.configuration.CounterDevice
{
	/// <summary>
	/// Property names must match the JSON keys of counterDeviceConfig.json, because the
	/// serializer's default matching is case-sensitive.
	/// </summary>
	public class CounterDeviceConfig : IConfiguration
	{
		public decimal AmountBase { get; set; }
		public int PinNb { get; set; }
		public decimal CurrentCounter { get; set; }
		public string ScriptPath { get; set; }
		public string DockerScriptPath { get; set; }
		public string QueuePath { get; set; }
		public bool DisableCounterDevice { get; set; }
	}
}
