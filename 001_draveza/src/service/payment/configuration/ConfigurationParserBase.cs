using System;
using System.IO;
using System.Text.Json;
using Microsoft.Extensions.Logging;


namespace draveza.service.payment.configuration
{
	public abstract class ConfigurationParserBase<T> : IConfigurationParser<T> where T : IConfiguration
	{
		protected readonly ILogger _logger;
		public T Configuration { get; set; }
		public string ConfigurationFile { get; set; }

		public ConfigurationParserBase(ILogger logger)
		{
			_logger = logger;
		}
		
		public virtual bool Open(string configurationFile)
		{
			bool success;
			try
			{
				ConfigurationFile = configurationFile;
				var lines = File.ReadAllText(configurationFile);
				// A JSON body of "null" deserializes to null, so Open reports false for it as well
				// as for read or parse errors.
				Configuration = JsonSerializer.Deserialize<T>(lines);
				success = Configuration != null;
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Error in Open");
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Writes to the path recorded by the last Open; before any Open that path is null and this
		/// returns false.
		/// </summary>
		public bool Save()
		{
			bool success = true;
			try
			{
				var content = JsonSerializer.Serialize(Configuration);
				File.WriteAllText(ConfigurationFile, content);
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Error in Save");
				success = false;
			}

			return success;
		}
	}
}
