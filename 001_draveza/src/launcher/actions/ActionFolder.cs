using System;

namespace draveza.launcher.actions
{
    public class ActionFolder
    {
        public string ActionId { get; set; }
        public Guid FolderGUID { get; set; }
        public ActionStatus ActionStatus { get; set; }
        public ActionType ActionType { get; set; }
        public string FolderName { get; set; }
        /// <summary>
        /// FolderPath must be set before this is read. ParseActionFolderName leaves it unset.
        /// </summary>
        public string FolderFullPath { get { return System.IO.Path.Combine(FolderPath, FolderName); } }
        public string FolderPath { get; set; }
        public DateTime ExecutionDate { get; set; } // not parsed from ActionFolderName
    }
}
