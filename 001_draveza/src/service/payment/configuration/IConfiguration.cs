namespace draveza.service.payment.configuration
{
	/// <summary>
	/// Marks a class that ConfigurationParserBase reads from and saves to a JSON file.
	/// </summary>
	public interface IConfiguration
	{
	}
}
