using System;
using System.IO;

namespace draveza.toolkit
{
    public class PathProvider : IPathProvider
    {
        public string Root { get; set; }
        public string DravezaApp { get; set; }
        public string DravezaConfiguration { get; set; }
        public string DravezaData { get; set; }
        public string DravezaStatic { get; set; }
        public string DravezaTools { get; set; }

        /// <summary>
        /// Root comes from DRAVEZA_ROOT and falls back to /draveza when that is unset or empty.
        /// Every other folder is a fixed child of it, e.g. /draveza/app.
        /// </summary>
        public PathProvider()
        {
            Root = Environment.GetEnvironmentVariable("DRAVEZA_ROOT");
            if (string.IsNullOrEmpty(Root))
            {
                Root = "/draveza";
            }

            DravezaApp = Path.Combine(Root, "app");
            DravezaConfiguration = Path.Combine(Root, "configuration");
            DravezaData = Path.Combine(Root, "data");
            DravezaStatic = Path.Combine(Root, "static");
            DravezaTools = Path.Combine(Root, "tools");
        }

        /// <summary>
        /// Uses the given root as is, with no fallback. A null root makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        public PathProvider(string rootPath)
        {
            Root = rootPath;
            DravezaApp = Path.Combine(Root, "app");
            DravezaConfiguration = Path.Combine(Root, "configuration");
            DravezaData = Path.Combine(Root, "data");
            DravezaStatic = Path.Combine(Root, "static");
            DravezaTools = Path.Combine(Root, "tools");
        }
    }
}
