namespace SBO.Businesslogic.Model
{
    using SBO;

    /// <summary>
    /// Class for handling data in UPT1
    /// </summary>
    [B1Table("UPT1", TableType = B1TableType.NoObject)] //Parent does not exist
    public class UserPermissionFormEntry : IB1Object
    {
        /// <summary>
        /// Authorization ID that this permission forms part of
        /// </summary>
        [B1Field("PermId")]
        public string AuthorizationId { get; set; }

        /// <summary>
        /// Form type that the permissions apply to
        /// </summary>
        [B1Field("FormId")]
        public string FormType { get; set; }
    }
}
