namespace SBO
{
    /// <summary>
    /// The kind of user-defined field to create for a property; None creates no field.
    /// </summary>
    public enum B1FieldType
    {
        None,
        B1Alpha,
        Alpha = B1Alpha,
        B1Address,
        B1Phone,
        B1Memo,
        B1Integer,
        B1Date,
        B1Time,
        B1Rate,
        B1Currency,
        B1Price,
        B1Qty,
        B1Percent,
        B1Measurement,
        B1Link,
        B1Bitmap
    }
}
