using System;
using System.IO;
using System.Text.Json;

namespace draveza.launcher.actions
{
    public static class ActionParser
    {
        public static ActionData Open(string orderFile)
        {
            string content = File.ReadAllText(orderFile);

            return JsonSerializer.Deserialize<ActionData>(content);
        }

        public static bool Save(string actionFilePath, ActionData data)
        {
            string content = JsonSerializer.Serialize(data);

            File.WriteAllText(actionFilePath, content);

            return true;
        }

        /// <summary>
        /// Children go first because Directory.Delete without recursion needs an empty folder. IO
        /// failures come out as exceptions.
        /// </summary>
        public static bool DeleteFolder(string folderPath)
        {
            bool bSuccess = true;
            foreach (string folderName in Directory.GetDirectories(folderPath))
            {
                bSuccess = DeleteFolder(folderName);
                if (!bSuccess)
                {
                    return false;
                }
            }

            foreach (string fileName in Directory.GetFiles(folderPath))
            {
                File.Delete(fileName);
            }

            Directory.Delete(folderPath);

            return bSuccess;
        }

        public static ActionFolder BuildActionFolder(ActionFolder actionFolder)
        {
            var actionGUID = Guid.NewGuid();
            // Gives "{Status}_{Type}_{ActionId}_{Guid}". ParseActionFolderName reads the id only
            // from the third part, so the id must not contain the separator.
            var folderName = $"{actionFolder.ActionStatus}{FileNaming.ACTION_FOLDER_NAME_SEPARATOR}{actionFolder.ActionType}{FileNaming.ACTION_FOLDER_NAME_SEPARATOR}{actionFolder.ActionId}{FileNaming.ACTION_FOLDER_NAME_SEPARATOR}{actionGUID}";

            actionFolder.FolderGUID = actionGUID;
            actionFolder.FolderName = folderName;

            Directory.CreateDirectory(actionFolder.FolderFullPath);

            return actionFolder;
        }

        /// <summary>
        /// Returns null rather than throwing for names that do not match. Parts after the fourth
        /// are ignored. FolderPath and ExecutionDate stay unset.
        /// </summary>
        public static ActionFolder ParseActionFolderName(string actionFolderName)
        {
            string[] items = actionFolderName.Split(FileNaming.ACTION_FOLDER_NAME_SEPARATOR);

            //We need at least 4 items : {ActionStatus}_{ActionType}_{ActionId}_{ActionID(guid)}
            if (items.Length < 4)
            {
                return null;
            }

            // Enum.TryParse is case-sensitive here and also accepts numeric strings.
            if (!Enum.TryParse(items[0], out ActionStatus status))
            {
                return null;//Not Valid for Action Status
            }

            if (!Enum.TryParse(items[1], out ActionType type))
            {
                return null;//Not Valid for Action Type
            }

            var actionId = items[2];

            if (!Guid.TryParse(items[3], out Guid actionGUID))
            {
                return null;
            }

            return new ActionFolder() { ActionId = actionId, ActionStatus = status, ActionType = type, FolderName = actionFolderName, FolderGUID = actionGUID };
        }
    }

    public static class FileNaming
    {
        public static readonly string ACTION_FILE_NAME = "action.json";
        public static readonly string ACTION_FOLDER_NAME_SEPARATOR = "_";
    }
}
