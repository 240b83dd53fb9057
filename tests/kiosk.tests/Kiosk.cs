using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace kiosk.tests
{
    /// <summary>
    /// The published kiosk (out/kiosk, which test.sh publishes) started with its simulators on a
    /// temporary copy of draveza-root. It listens on its fixed ports 80 and 6000, so only one runs
    /// at a time: every test that starts one is in the "kiosk" collection.
    /// </summary>
    public sealed class Kiosk : IDisposable
    {
        public const string Url = "http://127.0.0.1/";
        public static readonly string RepoRoot = FindRepoRoot();
        public string Root { get; }
        private readonly Process _process;

        public Kiosk(IDictionary<string, string> settings = null)
        {
            // Each run gets a fresh folder, so files a kiosk writes never reach the repository's
            // draveza-root or another test.
            Root = Path.Combine(Path.GetTempPath(), "kiosk-tests", Guid.NewGuid().ToString("N"));
            CopyDirectory(Path.Combine(RepoRoot, "draveza-root"), Root);
            // The simulators write under this fixed absolute path, outside Root, so it is shared
            // by every run.
            Directory.CreateDirectory("/draveza/simulator");

            var folder = Path.Combine(RepoRoot, "out", "kiosk");
            var start = new ProcessStartInfo(Path.Combine(folder, "ServiceUI"))
            {
                WorkingDirectory = folder,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.Environment["DRAVEZA_ROOT"] = Root;
            // Each setting becomes an environment variable read as configuration, with "__"
            // separating sections.
            foreach (var (key, value) in settings ?? new Dictionary<string, string>())
            {
                start.Environment[key] = value;
            }
            _process = Process.Start(start);
            // Redirected output has to be read, or the kiosk can block once a pipe buffer fills.
            // The lines are dropped, since the kiosk logs to Root/static/logs.
            _process.OutputDataReceived += (_, _) => { };
            _process.ErrorDataReceived += (_, _) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            WaitUntilServing();
        }

        private void WaitUntilServing()
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            // The wait lasts up to 90 s overall, with each request capped at 2 s and 500 ms
            // between tries.
            var deadline = DateTime.UtcNow.AddSeconds(90);
            while (DateTime.UtcNow < deadline)
            {
                // A kiosk that crashed on start fails the test at once instead of after the whole
                // wait.
                if (_process.HasExited)
                {
                    throw new InvalidOperationException($"The kiosk exited with code {_process.ExitCode}; see {Root}/static/logs");
                }
                // .Result wraps refused connections and request timeouts in AggregateException.
                // Here they only mean the kiosk is not listening yet.
                try
                {
                    if (http.GetAsync(Url).Result.IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException("The kiosk did not answer on " + Url);
        }

        public string Log => File.ReadAllText(Path.Combine(Root, "static", "logs", "service-ui.log"));

        public void Dispose()
        {
            // Kill(true) takes the whole process tree. Waiting for exit frees ports 80 and 6000
            // before the next test starts another kiosk.
            if (!_process.HasExited)
            {
                _process.Kill(true);
                _process.WaitForExit();
            }
            _process.Dispose();
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // This walks up from the test binaries to the folder holding draveza.sln. Past the
            // filesystem root, dir becomes null and this throws.
            while (!File.Exists(Path.Combine(dir.FullName, "draveza.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        private static void CopyDirectory(string source, string target)
        {
            foreach (var dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dir.Replace(source, target));
            }
            // GetDirectories lists only subfolders, so the target itself is created here, even for
            // an empty source.
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Existing files are overwritten.
                File.Copy(file, file.Replace(source, target), true);
            }
        }
    }
}
