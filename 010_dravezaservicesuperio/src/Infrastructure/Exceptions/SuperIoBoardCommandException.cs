using draveza.service.superio.Infrastructure.superIoBoard;
using System;
using System.Text.Json;

namespace draveza.service.superio.Infrastructure.Exceptions
{
    public class SuperIoBoardCommandException : SuperIoBoardException
    {
        private const string DEFAULT_MSG_FORMAT = "command {0}{1} has caused an error";
        private const string DEFAULT_MSG_OUTPUT_FORMAT = " which resulted in {0}";

        public EIOCommand Command { get; set; }

        public SuperIoBoardCommandException(EIOCommand command) : base(GetExceptionMsg(command))
        {
            Command = command;
        }

        public SuperIoBoardCommandException(EIOCommand command, object commandResult) : base(GetExceptionMsg(command, commandResult))
        {
            Command = command;
        }

        private static string GetExceptionMsg(EIOCommand command)
        {
            return GetExceptionMsg(command, null);
        }

        /// <summary>
        /// A non-null result is inserted as JSON, e.g. {"Code":3} gives "command X which resulted
        /// in {"Code":3} has caused an error"; null gives "command X has caused an error".
        /// </summary>
        private static string GetExceptionMsg(EIOCommand command, object? commandResult)
        {
            var outputMsg = commandResult != null ? string.Format(DEFAULT_MSG_OUTPUT_FORMAT, JsonSerializer.Serialize(commandResult)) : "";

            // An undefined command value has no name, which leaves that slot empty.
            string exceptionMsg = string.Format(DEFAULT_MSG_FORMAT, Enum.GetName(command), outputMsg);

            return exceptionMsg;
        }
    }
}
