using System;
using System.Runtime.Serialization;

namespace draveza.service.superio.Infrastructure.Exceptions
{
    /// <summary>
    /// Base of SuperIoBoardCommandException, which passes its built message through the string
    /// constructor.
    /// </summary>
    public class SuperIoBoardException : Exception
    {
        public SuperIoBoardException()
        {
        }

        public SuperIoBoardException(string message) : base(message)
        {
        }

        public SuperIoBoardException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SuperIoBoardException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
