using System;
using System.Net.Http;
using System.Threading.Tasks;
using draveza.toolkit;
using Microsoft.Extensions.Logging;

namespace draveza.supervisor
{
    public class Utils
    {
        private readonly ILogger<Utils> _logger;

        public Utils(ILogger<Utils> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Launch script
        /// </summary>
        /// <param name="scriptName">Script name</param>
        /// <param name="arguments">Arguments</param>
        /// <param name="waitForExit">Wait for exit</param>
        /// <returns>True = OK</returns>
        public async Task<bool> LaunchScript(string scriptName, string arguments = "", bool waitForExit = true)
        {
            _logger.LogInformation("LaunchScript: " + scriptName + "(" + arguments + ")");
                
            // Prepare app script path
            var path = ProjectInformations.Instance.GetAppScriptPath(scriptName);
            
            // Script name
            _logger.LogInformation("Script: " + path + "(" + arguments + ")");
            
            // Prepare start process
            var start = new System.Diagnostics.ProcessStartInfo(path, arguments);
            {
                // Scripts run from their own folder so relative paths inside them resolve there;
                // the null-forgiving operator only hides the warning for a root path.
                start.WorkingDirectory = System.IO.Path.GetDirectoryName(path)!;
                start.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                start.CreateNoWindow = true;
                // Shell execute lets the operating system choose how to run the script file.
                start.UseShellExecute = true;
            }

            // Start process
            _logger.LogInformation("Start script: " + path + "(" + arguments + ")");
            var process = System.Diagnostics.Process.Start(start);

            // Start returns null when no new process was started, which counts as failure.
            if (process == null)
            {
                _logger.LogCritical("Cannot create process");

                return false;
            }
            
            // Wait exit?
            if (waitForExit)
            {
                _logger.LogInformation("Waiting for exit...");

                // Wait for end
                await process.WaitForExitAsync();

                // Only exit code 0 counts as success; without waiting, any started script counts
                // as OK.
                _logger.LogInformation($"Exit done = {process.ExitCode}");

                // Return ok or not
                return (process.ExitCode == 0);
            }
           
            // OK
           return true;
        }
        
        
        /// <summary>
        /// WAIT until UI website is accessible
        /// </summary>
        public async Task UIWebSiteAccessible()
        {
            // Via a task
            await Task.Run(async () =>
            {
                // URI
                var uri = "http://localhost:8080/";
                
                // Show info
                _logger.LogInformation("Loop until site accessible : " + uri);

                // Do until site is ready
                while (true)
                {
                    // New client
                    var httpClient = new HttpClient()
                    {
                        BaseAddress = new Uri(uri),
                        Timeout = TimeSpan.FromMilliseconds(5000)
                    };

                    // Get site
                    try
                    {
                        // The loop's only exit is a success status from the base address, so this
                        // waits indefinitely.
                        var responseMessage = await httpClient.GetAsync("");

                        // Site is online
                        if (responseMessage.IsSuccessStatusCode)
                        {
                            _logger.LogInformation("Site is now ready");

                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError($"Exception: {ex}");

                        // Only exceptions, including the 5-second timeout, wait 1 s; a non-success
                        // status retries at once.
                        await Task.Delay(1000);
                    }
                }
            });
        }
    }
}
