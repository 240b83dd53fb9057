namespace draveza.service.payment.configuration.CounterDevice
{
	/// <summary>
	/// Reads counterDeviceConfig.json; implemented by CounterDeviceConfigurationParser.
	/// </summary>
	public interface ICounterDeviceConfigurationParser : IConfigurationParser<CounterDeviceConfig>
	{
	}
}
