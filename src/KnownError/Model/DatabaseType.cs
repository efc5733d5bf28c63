/*
 * Database a known error applies to; All is zero and so is the default.
 */
namespace SBO.KnownError.Model
{
    public enum DatabaseType
    {
        All = 0,

        Hana = 1,

        MsSql = 2
    }
}
