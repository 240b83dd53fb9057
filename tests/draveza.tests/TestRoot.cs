using System;
using System.IO;
using System.Runtime.CompilerServices;
using draveza.toolkit;

namespace draveza.tests
{
    /// <summary>
    /// Temporary DRAVEZA_ROOT folders. The process-wide one is set before any test runs, so the
    /// classes that read ProjectInformations.Instance all see it.
    /// </summary>
    public static class TestRoot
    {
        public static string Shared { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            Shared = New();
            Environment.SetEnvironmentVariable("DRAVEZA_ROOT", Shared);
            _ = ProjectInformations.Instance;
        }

        public static string New()
        {
            var root = Path.Combine(Path.GetTempPath(), "draveza-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "configuration"));
            return root;
        }

        public static string Write(string root, string relativePath, string content)
        {
            var path = Path.Combine(root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }
    }
}
