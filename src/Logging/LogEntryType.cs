/*
 * Kind of log entry; Error is zero and so is the default, and Unknown is 999.
 */
namespace SBO.Logging
{
    public enum LogEntryType
    {
        Error = 0, 
        Information = 1, 
        Warning = 2, 
        Unknown = 999
    }
}
