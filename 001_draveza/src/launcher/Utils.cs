using draveza.toolkit.Utils;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace draveza.launcher
{
    public class Utils
    {
        public static Task<bool> LaunchScript(string scriptName, string arguments = "")
        {
            return FileUtils.LaunchScript(scriptName, arguments);
        }

        /// <summary>
        /// Polls the local site on port 80 up to 10 times. Each request may take up to 10 s, with a
        /// 3 s pause after each failure. Returns on the first 2xx response.
        /// </summary>
        public static async Task UIWebSiteAccessible(CancellationToken token)
        {
            int maxTryNb = 10;
            int nbTry = 0;

            await Task.Run(async () =>
            {
                string baseAddress = "http://localhost:80/";

                while (!token.IsCancellationRequested && nbTry < maxTryNb)
                {
                    // A new client is made for each attempt and disposed after it.
                    using (var client = new HttpClient { BaseAddress = new Uri(baseAddress), Timeout = TimeSpan.FromSeconds(10) })
                    {
                        try
                        {
                            var response = await client.GetAsync("", token);
                            if (response.IsSuccessStatusCode)
                            {
                                break;
                            }

                            await Task.Delay(3000, token);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                await Task.Delay(3000, token);
                            }
                            catch (TaskCanceledException)
                            {
                            }
                        }

                        nbTry++;
                    }
                }

                // The count reaches the limit only if every attempt failed, because a success
                // breaks before the increment.
                if (nbTry == maxTryNb)
                {
                    throw new Exception("can't connect to " + baseAddress);
                }
            }, token);
        }
    }
}
