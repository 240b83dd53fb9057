using Microsoft.Extensions.Logging;

namespace draveza.service.superio.Infrastructure.Logging
{
    internal static partial class LoggerExtensionsInfo
    {
        /// <summary>
        /// Begin and end entries carry the same methodeName, so one request's start and success can
        /// be matched.
        /// </summary>
        [LoggerMessage(EventId = 304, Level = LogLevel.Information, Message = "--> Appel Request : {methodeName}")]
        public static partial void LogRequestBegin(this ILogger logger, string methodeName);

        [LoggerMessage(EventId = 305, Level = LogLevel.Information, Message = "<-- Appel Request succeded : {methodeName}")]
        public static partial void LogRequestEnd(this ILogger logger, string methodeName);


    }
}
