/*
 * Kinds of problem a business-object validation can report.
 */
namespace SBO.DI.BusinessObjectGenerators.Common
{
    public enum ValidationErrorType
    {
        PropertyValueTooLong,
        CardCodeDoesNotExist,
        ItemCodeDoesNotExist,
        ValueDoesNotExistInDatabase
    }
}
