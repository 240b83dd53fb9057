using System.Collections.Generic;

namespace draveza.model.configuration.hardware
{
    public class ProgramPinOutDataMulti
    {
        public string ProgramId { get; set; }
        public ActivationData Activation { get; set; } = new ActivationData();
        /// <summary>
        /// Maps each add-on name to a flag, whereas ProgramPinOutData maps it to a BoardAddress.
        /// </summary>
        public Dictionary<string, bool> AddOns { get; set; } = new Dictionary<string, bool>();
    }
}
