/*
 * Collects validation messages in a list that callers can query and merge from another result, and
 * shows them compactly in the debugger.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SBO.Businesslogic
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ValidationResult : IValidationResult
    {
        /// <summary>
        /// True as soon as any entry has been added.
        /// </summary>
        public bool HasEntries { get { return _resultEntries.Count != 0; } }

        private readonly List<IValidationResultEntry> _resultEntries;

        public ValidationResult()
        {
            _resultEntries = new List<IValidationResultEntry>();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes the caller makes to it change
        /// this result.
        /// </summary>
        public List<IValidationResultEntry> GetResultEntries()
        {
            return _resultEntries;
        }

        public void Add(IValidationResultEntry item)
        {
            _resultEntries.Add(item);
        }

        public void AddRange(ValidationResult validationResult)
        {
            _resultEntries.AddRange(validationResult.GetResultEntries());
        }

        public string DebuggerDisplay
        {
            // Entries "a" and "b" show as "ValidationResult: [a], [b]"; a subclass shows its own
            // type name.
            get { return GetType().Name + ": " + string.Join(", ", _resultEntries.Select(re => "[" + re.Message + "]")); }
        }
    }
}
