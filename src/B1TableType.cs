/*
 * Kinds of user table, with None as the zero default.
 */
namespace SBO
{
    public enum B1TableType
    {
        None,
        NoObject,
        MasterData,
        MasterDataLines,
        Document,
        DocumentLines,
        NoObjectAutoIncrement,
        Objects,
        Generic
    }
}
