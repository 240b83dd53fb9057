using System.Threading;
using System.Threading.Tasks;

namespace draveza.toolkit.Utils
{
    public static class ShellHelper
    {
        /// <summary>
        /// Only double quotes are escaped. Returns stdout only; stderr is not redirected and the
        /// exit code is ignored.
        /// </summary>
        public static async Task<string> BashAsync(this string cmd, CancellationToken token = default)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"");

            var process = new System.Diagnostics.Process()
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                }
            };
            
            process.Start();

            // Stdout reading starts before the wait, so a full output pipe cannot stall the child
            // while we wait for it to exit.
            var outputTask = process.StandardOutput.ReadToEndAsync();

            // Cancelling ends the wait with OperationCanceledException but does not stop the
            // process.
            await process.WaitForExitAsync(token);

            return await outputTask;
        }
    }
}
