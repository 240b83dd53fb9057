using Microsoft.Extensions.Logging;
using System;

namespace draveza.service.superio.Infrastructure.Logging
{
    /// <summary>
    /// Extension des logs d'erreurs
    /// </summary>
    internal static partial class LoggerExtentionError
    {
        /// <summary>
        /// ex is a plain string here, so it is written into the message text rather than attached
        /// as an exception.
        /// </summary>
        [LoggerMessage(EventId = 901, Level = LogLevel.Error, Message = "{ex} : {complement}")]
        public static partial void LogGenericError(this ILogger logger, string ex, string complement);

        /// <summary>
        /// The source generator attaches an Exception parameter to the entry as its exception, so
        /// it has no template placeholder.
        /// </summary>
        [LoggerMessage(EventId = 902, Level = LogLevel.Error, Message = "## Request : {methodeName} in error ")]
        public static partial void LogRequestError(this ILogger logger, string methodeName, Exception exception);
    }
}
