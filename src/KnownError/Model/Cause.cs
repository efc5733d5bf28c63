using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace SBO.KnownError.Model
{
    /// <summary>
    /// One match rule for a known error: either a case-insensitive substring or a regex.
    /// </summary>
    [DataContract(Name = "Cause")]
    public class Cause
    {
        public Cause(string causeString, CompareType compareType = CompareType.Text)
        {
            CauseString = causeString;
            CompareType = compareType;
        }

        public Cause()
        {
        }

        /// <summary>
        /// Defines the search regex or string which will be applied on the error collection
        /// </summary>
        [DataMember(Name = "CauseString")]
        public string CauseString { get; set; }

        /// <summary>
        /// Defines how the <see cref="CauseString"></see> will be compared against the current error
        /// </summary>
        [DataMember(Name = "CompareType")]
        public CompareType CompareType { get; set; }

        /// <summary>
        /// CompareType values other than Text and Regex throw.
        /// </summary>
        public bool IsErrorAMatch(string error)
        {
            switch (CompareType)
            {
                case CompareType.Text:
                    return DoesErrorContainCause(error);
                case CompareType.Regex:
                    return DoesErrorMatchRegex(error);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool DoesErrorMatchRegex(string error)
        {
            // The cause string is the regex pattern and is matched case-insensitively. An invalid
            // pattern throws an ArgumentException.
            return Regex.IsMatch(error, CauseString, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        }

        private bool DoesErrorContainCause(string error)
        {
            // Both strings are upper-cased with the invariant culture, so "timeout" matches
            // "TIMEOUT occurred".
            return error.ToUpperInvariant().Contains(CauseString.ToUpperInvariant());
        }
    }
}
