using System;
using Avalonia.Controls;
namespace draveza.launcher
{
    public delegate void RebootRequestHandler();
    public interface IMain : IDisposable
    {
        void Update(Window window);
        System.Threading.Tasks.Task<bool> StopServices();
        System.Threading.Tasks.Task<bool> EnableTouch();
    }
    public interface IReboot
    {
        event RebootRequestHandler RebootRequestEvent;
        void StartListening();
        void StopListening();
    }
    public interface IServiceTelemetryController 
    {
        System.Threading.Tasks.Task<bool> RunServiceTelemetry();        
    }
    public interface IShutdown
    {
        /// <summary>
        /// In milliseconds, as the name says.
        /// </summary>
        int GetRemainingMillisecondsBeforeShutdown();
    }
}
namespace draveza.launcher.ActionManagement
{
    public delegate void OnUpdateFinishedHandler(bool success);
    public interface IOrderManagement
    {
        event OnUpdateFinishedHandler OnUpdateFinishedEvent;
        void Update();        
    }
    public interface IReviewManager
    {
        System.Threading.Tasks.Task<bool> CreateReview(draveza.launcher.actions.ReviewData review);
    }
}
namespace draveza.launcher.actions
{
    /// <summary>
    /// Serialized by member name, so renaming a member changes the JSON text, while reordering
    /// members does not.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
    public enum ActionStatus
    {
        Building,
        Preparing,
        Ready,
        Done,
        Aborted,
        Error,
        Unknown
    }
    /// <summary>
    /// Serialized by name like ActionStatus, so existing JSON stops matching a renamed member.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
    public enum ActionType
    {
        Reboot,
        Lock,
        ChangeTpeConfiguration,
        RefreshStatus,
        PatchInstallation,
        ImagesChange,
        PriceChange,
        FinancialStatus,
        Catalog,
        Review
    }
    public interface IActionExecutor
    {
        /// <summary>
        /// orderFolder and data describe one action; the ProcessResult tells the caller whether it
        /// succeeded, failed, aborted or was postponed.
        /// </summary>
        System.Threading.Tasks.Task<ProcessResult> Execute(string orderFolder, ActionData data);
    }
    public enum ProcessResult
    {
        Success,
        Failed,
        Abort,
        Postponed
    }
    public interface IPatchInstallationAction : IActionExecutor
    {
    }
    /// <summary>
    /// Not an IActionExecutor: Execute here reports only success or failure, with no Abort or
    /// Postponed.
    /// </summary>
    public interface IImagesChangeAction
    {
        System.Threading.Tasks.Task<bool> Execute(string orderFolder, ActionData data);
    }
    public enum ReviewResult
    {
        CancelFailed,
        Cancelled,
        KO,
        OK
    }
}
namespace draveza.launcher.parser
{
    public interface ITelemetryParser
    {
        TelemetryConfiguration Configuration { get; set; }
    }
}
namespace draveza.service.payment.configuration
{
    /// <summary>
    /// T is bound to IConfiguration; Open reads configurationFile and Save writes back, each
    /// reporting success as a bool.
    /// </summary>
    public interface IConfigurationParser<T> where T : IConfiguration
    {
        T Configuration { get; set; }
        string ConfigurationFile { get; set; }
        bool Open(string configurationFile);
        bool Save();
    }
}
