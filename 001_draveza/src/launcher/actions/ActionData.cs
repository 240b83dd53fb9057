using System;
using System.Text.Json.Serialization;

namespace draveza.launcher.actions
{
    /// <summary>
    /// Read from and written to action.json by ActionParser. The constructor parameters match
    /// properties by name; ExecutionDate is not one of them, so it is set from its property.
    /// </summary>
    public class ActionData
    {
        public string ActionId { get; set; }

        public ActionType ActionType { get; set; }

        public string MachineName { get; set; }

        public string JsonParameters { get; set; }

        public string MassActionId { get; set; }
        /// <summary>
        /// Lowered and saved before each patch attempt, so an attempt counts even if the process
        /// stops midway.
        /// </summary>
        public int NbRetriesLeft { get; set; }

        public bool IsLiveAction { get; set; }
        public DateTime ExecutionDate { get; set; }

        public ActionData(string actionId, string massActionId, ActionType actionType, string machineName, string jsonParameters, int nbRetriesLeft, bool isLiveAction)
        {
            ActionId = actionId;
            MassActionId = massActionId;
            ActionType = actionType;
            MachineName = machineName;
            JsonParameters = jsonParameters;
            NbRetriesLeft = nbRetriesLeft;
            IsLiveAction = isLiveAction;
        }

    }
}
