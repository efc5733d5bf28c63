/*
 * Validation results are a list of entries, each a message typed as error, success, information or
 * unknown.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic
{
    public interface IValidationResult
    {
        List<IValidationResultEntry> GetResultEntries();
    }

    public interface IValidationResultEntry
    {
        string Message { get; }

        ValidationResultEntryType ValidationResultEntryType { get; }       
    }

    public enum ValidationResultEntryType
    {
        Unknown,
        Error,
        Success,
        Information
    }
}
