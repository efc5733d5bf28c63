/*
 * Holds one validation message with its category; both are fixed at construction and cannot change
 * afterwards.
 */
namespace SBO.Businesslogic
{
    public class ValidationResultEntry : IValidationResultEntry
    {
        /// <summary>
        /// The category becomes Unknown when only a message is given.
        /// </summary>
        public ValidationResultEntry(string message)
        {
            this.Message = message;
            this.ValidationResultEntryType = ValidationResultEntryType.Unknown;
        }

        public ValidationResultEntry(string message, ValidationResultEntryType validationResultEntryType)
        {
            this.Message = message;
            this.ValidationResultEntryType = validationResultEntryType;
        }

        public string Message { get; private set; }

        public ValidationResultEntryType ValidationResultEntryType { get; private set; }
    }
}
