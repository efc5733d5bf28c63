namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// One user-defined field of a document or line: Id is the column name with the "U_" prefix.
    /// </summary>
    public class Udf
    {
        public string Id { get; set; }
        public UdfValue Value { get; set; }
    }
}
