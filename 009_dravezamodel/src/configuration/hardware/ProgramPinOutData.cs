using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class ProgramPinOutData
    {
        public string ProgramId { get; set; }
        /// <summary>
        /// Menu has no initializer, so it is null unless the JSON supplies it.
        /// </summary>
        public MenuData Menu { get; set; }
        public ActivationData Activation { get; set; } = new ActivationData();
        public Dictionary<string, BoardAddress> AddOns { get; set; } = new Dictionary<string, BoardAddress>();
    }
}
