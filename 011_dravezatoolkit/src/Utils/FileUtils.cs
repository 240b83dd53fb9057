using System;
using System.Threading.Tasks;

namespace draveza.toolkit.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Launch the script and waits for its completion
        /// </summary>
        /// <param name="scriptPath">Full path to script</param>
        /// <param name="arguments">arguments passed to the script</param>
        /// <param name="timeout">time in milliseconds before timing out or -1 for no timeout</param>
        /// <returns>
        /// Task.FromResult(true) if the script executed succesfully
        /// Task.FromResult(false) if there was an error while executing script or script timeouts
        /// </returns>
        public static Task<bool> LaunchScript(string scriptPath, string arguments = "", int timeout = -1)
        {
            /// Récupération du code source du script
            string script = scriptPath;

            /// Si le script est un script .sh, on peut envisager des cas où il n'a pas les droits d'exécution
            /// Dans ce cas on force sont exécution avec bash et on ajoute les droits d'exécution
            if ( scriptPath.EndsWith(".sh") )
            {
                // Single-quotes the path, turning each embedded ' into '\'', so bash keeps it as
                // one word: /a/it's.sh becomes '/a/it'\''s.sh'.
                var quotedScriptPath = "'" + scriptPath.Replace("'", "'\\''") + "'";
                // Arguments go inside the double-quoted -c string, so bash parses them a second
                // time.
                arguments = "-c \"" + quotedScriptPath + " " + arguments + "\"";
                script = "/bin/bash";

                // chmod runs first and waits up to the same timeout. Its exit code is not checked.
                using ( var tmpProcessChmod = System.Diagnostics.Process.Start("/bin/bash", "-c \"chmod +x "  + quotedScriptPath + "\"" ) )
                {
                    tmpProcessChmod.WaitForExit(timeout);
                }
            }
            
            // Working directory is the script's folder, so relative paths inside the script
            // resolve from there.
            var scriptProcess = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(script, arguments)
            {
                WorkingDirectory = System.IO.Path.GetDirectoryName(scriptPath),
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                UseShellExecute = true
            });
            

            try
            {
                // This call blocks until the script exits or times out. The returned Task is
                // already completed.
                if (scriptProcess == null) return Task.FromResult(false);
                
                // On timeout, WaitForExit returns false without stopping the process, which keeps
                // running.
                if (!scriptProcess.WaitForExit(timeout)) return Task.FromResult(false);

                return Task.FromResult(scriptProcess.ExitCode == 0);
            }
            finally
            {
                scriptProcess?.Dispose();
            }
        }
    }
}
