using draveza.toolkit;
using draveza.toolkit.configuration;
using Microsoft.Extensions.Logging;

namespace draveza.service.payment.configuration.CounterDevice
{
	public class CounterDeviceConfigurationParser : ConfigurationParserBase<CounterDeviceConfig>, ICounterDeviceConfigurationParser
	{
		private readonly IProjectInformations _projectInformation;
		
		public CounterDeviceConfigurationParser(ILogger<CounterDeviceConfigurationParser> logger, IProjectInformations projectInformation) : base(logger)
		{
			_projectInformation = projectInformation;
		}

		public override bool Open(string configurationFile)
		{
			// Paths are rewritten only after a successful base Open, because Configuration may be
			// null after a failure.
			var returnValue = base.Open(configurationFile);
			if (!returnValue)
			{
				return returnValue;
			}

			// Save would write these resolved paths back to the file instead of the values it
			// read.
			Configuration.ScriptPath = ConfigurationHelper.ParsePath(Configuration.ScriptPath, _projectInformation, "payment");
			Configuration.DockerScriptPath = ConfigurationHelper.ParsePath(Configuration.DockerScriptPath, _projectInformation, "payment");
			Configuration.QueuePath = ConfigurationHelper.ParsePath(Configuration.QueuePath, _projectInformation, "payment");
			
			return returnValue;
		}
	}
}
