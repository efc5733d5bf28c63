namespace SBO.Businesslogic
{
    /// <summary>
    /// Employee Valid Value display options
    /// </summary>
    public enum EmployeeValidValueOption
    {
        /// <summary>
        /// eg. Carter, Sharon
        /// </summary>
        LastAndFirstName,
     
        /// <summary>
        /// eg Sharon Carter
        /// </summary>
        FirstAndLastName,
    }
}
