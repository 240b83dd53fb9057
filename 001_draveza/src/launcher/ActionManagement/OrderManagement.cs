using draveza.launcher.actions;
using draveza.launcher.parser;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace draveza.launcher.ActionManagement
{
    /// <summary>
    /// Works through dated order folders, runs the ready actions in them, renames each action
    /// folder by its outcome, then updates the telemetry service.
    /// </summary>
    public class OrderManagement : IOrderManagement
    {
        // PRIVATE MEMBERS
        private readonly ITelemetryParser _telemetryParser;
        private readonly ILogger<OrderManagement> _logger;
        private readonly IPatchInstallationAction _patchInstallation;
        private readonly IServiceTelemetryController _serviceTelemetryController;

        // EVENTS
        public event OnUpdateFinishedHandler OnUpdateFinishedEvent;

        // CTOR
        public OrderManagement(ILogger<OrderManagement> logger
                             , ITelemetryParser telemetryParser
                             , IPatchInstallationAction patchInstallation
                             , IServiceTelemetryController serviceTelemetryController)
        {
            _logger = logger;
            _telemetryParser = telemetryParser;
            _patchInstallation = patchInstallation;
            _serviceTelemetryController = serviceTelemetryController;
        }

        // METHODS
        public void Update()
        {
            // Fire-and-forget: Update returns at once and the outcome arrives only through
            // OnUpdateFinishedEvent, raised on a thread-pool thread. An exception outside
            // ProcessAction is logged and the event is raised with false.
            Task.Run(async () => 
            {
                bool isFinished = false;
                try
                {
                string ordersFolderPath = _telemetryParser.Configuration.Folder.ActionsFolderPath;

                foreach(string orderFolder in Directory.GetDirectories(ordersFolderPath))
                {
                    string folderName = Path.GetFileName(orderFolder);
                    // Order folder names must parse as dates; other folders are logged and
                    // ignored.
                    if(!DateTime.TryParse(folderName, out DateTime orderDate))
                    {
                        _logger.LogWarning($"Can't parse date of folder : {folderName}");
                        continue;
                    }

                    // The full date of the folder name is compared with today's date.
                    if(orderDate.Date > DateTime.Today)
                    {
                        _logger.LogInformation($"Futur order, skip it : {folderName}");
                        continue;
                    }
                    
                    string[] actionFolders = Directory.GetDirectories(orderFolder);

                    foreach(string action in actionFolders)
                    {
                        // Action folder names carry their status as a prefix such as "Ready_"; the
                        // match is a substring test on the full path.
                        if(!action.Contains($"{ActionStatus.Ready.ToString()}_"))
                        {
                            _logger.LogDebug($"Order not ready : {action}");
                            continue;
                        }

                        // The action file is read here only to pick an executor; ProcessAction
                        // reads it again.
                        ActionData actionData = ActionParser.Open(Path.Combine(action, FileNaming.ACTION_FILE_NAME));
                        if (actionData == null)
                            continue;

                        IActionExecutor executor = null;
                        // Action types without a case are left untouched and stay Ready.
                        switch (actionData.ActionType)
                        {
                            case ActionType.PatchInstallation:
                                executor = _patchInstallation;
                                _logger.LogInformation($"Process order : {action}");
                                // Awaited, so actions run one at a time in directory order.
                                await ProcessAction(action, executor);
                                break;
                        }
                    }
                }

                // Runs after every order, whatever the individual action outcomes were.
                isFinished = await _serviceTelemetryController.RunServiceTelemetry();
                _logger.LogInformation($"service-telemetry update result : {isFinished}");
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error while updating orders");
                    isFinished = false;
                }

                OnUpdateFinishedEvent?.Invoke(isFinished);
            });
        }

        /// <summary>
        /// Advances along Building, Preparing, Ready, Done; any other status is logged and the
        /// folder is not renamed.
        /// </summary>
        void MoveActionToNextStatus(string actionFolder, ActionStatus currentStatus)
        {
            ActionStatus newStatus = ActionStatus.Unknown;

            switch (currentStatus)
            {
                case ActionStatus.Building:
                    newStatus = ActionStatus.Preparing;
                    break;
                case ActionStatus.Preparing:
                    newStatus = ActionStatus.Ready;
                    break;
                case ActionStatus.Ready:
                    newStatus = ActionStatus.Done;
                    break;
                default:
                    _logger.LogCritical("No next action status for : {CurrentStatus}", currentStatus);
                    break;
            }

            if(newStatus != ActionStatus.Unknown)
            {
                _logger.LogInformation($"Moving action {{FolderName}} from {{CurrentStatus}} to {{NewStatus}}", actionFolder, currentStatus, newStatus);
                UpdateActionFolderStatus(actionFolder, currentStatus, newStatus);
            }
        }

        string RenameOrder(string orderPath, string from, string to)
        {
            string renamedPath = orderPath.Replace($"{from}_", $"{to}_");
            Directory.Move(orderPath, renamedPath);

            return renamedPath;
        }

        /// <summary>
        /// Returns false only when the action file cannot be read or an error escapes before
        /// execution; a failed or aborted action still returns true. currentStatus is Ready because
        /// Update passes only Ready folders.
        /// </summary>
        private async Task<bool> ProcessAction(string orderFolderPath, IActionExecutor executor)
        {   
            try
            {
                string actionPath = Path.Combine(orderFolderPath, FileNaming.ACTION_FILE_NAME);

                ActionData actionData = ActionParser.Open(actionPath);
                if (actionData == null)
                    return false;

                ActionStatus currentStatus = ActionStatus.Ready;

                try
                {
                    ProcessResult result = await executor.Execute(orderFolderPath, actionData);
                    _logger.LogInformation($"Processing order : {{FolderName}}, result = {{Result}}", orderFolderPath, result);
                    switch (result)
                    {
                        case ProcessResult.Success:
                            MoveActionToNextStatus(orderFolderPath, currentStatus);
                            break;

                        case ProcessResult.Failed:
                            // With retries left the folder keeps its Ready name, so a later Update
                            // runs it again.
                            if (actionData.NbRetriesLeft <= 0)
                            {
                                _logger.LogCritical($"Action processing failed : actionFolder: {{FolderName}}", orderFolderPath);
                                UpdateActionFolderStatus(orderFolderPath, currentStatus, ActionStatus.Error);
                            }
                            break;

                        case ProcessResult.Abort:
                            _logger.LogCritical($"Action processing aborted : actionFolder: {{FolderName}}", orderFolderPath);
                            UpdateActionFolderStatus(orderFolderPath, currentStatus, ActionStatus.Error);
                            break;

                        // Left Ready to be picked up on a later run.
                        case ProcessResult.Postponed:
                            break;

                        default:
                            _logger.LogCritical($"Unsupported process result : result : {{Result}}, actionFolder: {{FolderName}}", result, orderFolderPath);
                            UpdateActionFolderStatus(orderFolderPath, currentStatus, ActionStatus.Error);
                            break;
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Error while processing action : {{FolderName}}", orderFolderPath);
                    // The rename to Error can fail too, so it gets its own catch to keep the
                    // original error logged.
                    try
                    {
                        UpdateActionFolderStatus(orderFolderPath, currentStatus, ActionStatus.Error);
                    }
                    catch (Exception eRenameException)
                    {
                        _logger.LogError(eRenameException, $"Cannot rename action : {{FolderFullPath}}", orderFolderPath);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error in ProcessOrder for order : {{Order}}", orderFolderPath);
                return false;
            }

            return true;
        }

        private void UpdateActionFolderStatus(string actionFolder, ActionStatus currentStatus, ActionStatus to)
        {
            // Every occurrence of the status name in the full path is replaced, e.g. "...\Ready_7"
            // becomes "...\Done_7". Directory.Move throws if the destination already exists.
            string destFolder = actionFolder.Replace($"{currentStatus}", $"{to}");
            _logger.LogInformation($"Renaming {{OldFolderPath}} to {{FolderName}}", actionFolder, destFolder);

            Directory.Move(actionFolder, destFolder);
        }
    }
}
