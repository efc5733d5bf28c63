/*
 * Exception carrying an integer return code of an SAP Business One call alongside its error text.
 * The code survives serialization: GetObjectData writes it under the key Code, and the protected
 * constructor reads the same key back.
 */
namespace SBO
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class SapB1Exception : Exception
    {
        public int Code { get; }

        public SapB1Exception(int code, string message) : base(message)
        {
            this.Code = code;
        }

        protected SapB1Exception(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.Code = info.GetInt32("Code");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("Code", this.Code);
            base.GetObjectData(info, context);
        }
    }
}
