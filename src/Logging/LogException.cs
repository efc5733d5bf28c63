/*
 * Exception type for logging errors with the four standard constructors, which pass message, inner
 * exception or serialization data on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace SBO.Logging
{
    public class LogException : Exception
    {
        public LogException() { }

        public LogException(string message) : base(message) { }

        public LogException(string message, Exception inner) : base(message, inner) { }
        protected LogException(
  SerializationInfo info,
  StreamingContext context) : base(info, context) { }
    }
}
