namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// The value of a user-defined field as read from the database; the parameterless constructor
    /// is there for the XML serializer.
    /// </summary>
    public class UdfValue
    {
        public UdfValue()
        {
        }

        public UdfValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public object GetValueAsObject()
        {
            return Value;
        }
    }
}
