namespace SBO.Businesslogic
{
    /// <summary>
    /// Stored numbers; 99 is kept apart from the real types 1 to 15.
    /// </summary>
    public enum UdfType
    {
        /// <summary> Plain Alpha Text </summary>
        AlphaRegular = 1,

        /// <summary> Alpha Addresss </summary>
        AlphaAddress = 2,

        /// <summary> Phone </summary>
        AlphaPhone = 3,

        /// <summary> Alpha Text </summary>
        AlphaText = 4,

        /// <summary> Numeric </summary>
        Numeric = 5,

        /// <summary> Date </summary>
        Date = 6,

        /// <summary> Hour </summary>
        Hour = 7,

        /// <summary> Rate </summary>
        Rate = 8,

        /// <summary> Sum </summary>
        Sum = 9,

        /// <summary> Price </summary>
        Price = 10,

        /// <summary> Quantity </summary>
        Quantity = 11,

        /// <summary> Percentage </summary>
        Percentage = 12,

        /// <summary> Measure (Volume, weight etc.) </summary>
        Measure = 13,

        /// <summary>
        /// Link and Image follow Measure.
        /// </summary>
        Link = 14,

        Image = 15,

        /// <summary>
        /// Used for any type not listed above.
        /// </summary>
        Unknown = 99
    }
}
