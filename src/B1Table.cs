namespace SBO
{
    /// <summary>
    /// Names the database table a class maps onto. Tables whose uid starts with "@" and that carry a
    /// description and a table type are created by AutoMetadataHelper.
    /// </summary>
    public class B1Table : B1ClassIdentifier
    {
        public B1Table()
            : this(null)
        {
        }

        public B1Table(string uid, string description = null, B1TableType type = B1TableType.NoObject, bool isSystemTable = false)
            : base(B1ClassIdentifierType.Table, uid)
        {
            Description = description;
            Type = type;
            IsSystemTable = isSystemTable;
            DisplayInMenu = true;
        }

        /// <summary>
        /// The table's uid, under the name the named-argument form uses.
        /// </summary>
        public string Name
        {
            get { return Uid; }
            set { Uid = value; }
        }

        public string Description { get; set; }

        public B1TableType Type { get; set; }

        public B1TableType TableType
        {
            get { return Type; }
            set { Type = value; }
        }

        public bool IsSystemTable { get; set; }

        public bool DisplayInMenu { get; set; }
    }
}
