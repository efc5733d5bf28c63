namespace SBO
{
    /// <summary>
    /// Names the column a property maps onto, and describes the user-defined field that
    /// AutoMetadataHelper creates for it when FieldType is not None.
    /// </summary>
    public class B1Field : B1PropertyIdentifier
    {
        public B1Field()
            : this(null)
        {
        }

        public B1Field(string uid, B1FieldType fieldType = B1FieldType.None, string description = null, int size = -1, string defaultValue = null)
            : base(B1PropertyIdentifierType.Field, uid)
        {
            FieldType = fieldType;
            Description = description;
            Size = size;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// The column's uid, under the name the named-argument form uses.
        /// </summary>
        public string DatabaseColumn
        {
            get { return Uid; }
            set { Uid = value; }
        }

        public B1FieldType FieldType { get; set; }

        public string Description { get; set; }

        public int Size { get; set; }

        public string DefaultValue { get; set; }

        public bool Mandatory { get; set; }

        public string LinkedTable { get; set; } = string.Empty;

        public B1FieldValidValues ValidValues { get; set; }
    }
}
