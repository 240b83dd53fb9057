using System;

namespace draveza.model.Velbetro
{
    public class VelbetroBoardInformation
    {        
        public int BoardId { get; set; }

        /// <summary>
        /// Version is an int, not a version string.
        /// </summary>
        public int Version { get; set; }
    }
}
