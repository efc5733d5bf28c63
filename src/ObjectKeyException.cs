/*
 * Serializable exception with the usual constructors: empty, message, message with inner
 * exception, and the protected one the runtime uses to rebuild it from serialized data.
 */
namespace SBO
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ObjectKeyException : Exception
    {
        public ObjectKeyException()
        {
        }

        public ObjectKeyException(string message) : base(message)
        {
        }

        public ObjectKeyException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ObjectKeyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
