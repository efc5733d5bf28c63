namespace SBO.Businesslogic
{
    /// <summary>
    /// Time formats from TSQL
    /// </summary>
    public enum CompanyInfoTimeFormat
    {
        /// <summary>
        /// Format24H is the default zero value.
        /// </summary>
        Format24H,
        Format12H
    }
}
