using System.Collections;
using System.Collections.Generic;

namespace draveza.Services
{
    public class Service
    {
        public string ServiceName { get; set; }
        public bool RebootOnError { get; set; }
        public string ExePath { get; set; }
        public string ClientAddr { get; set; }
        public int ClientPort { get; set; }
        public bool RunAtStartup { get; set; }
        /// <summary>
        /// Starts as an empty list, so a service entry read without arguments enumerates nothing
        /// instead of being null.
        /// </summary>
        public IEnumerable<string> Arguments { get; set; } = new List<string>();
    }
}
