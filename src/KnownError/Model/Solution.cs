/*
 * Data-contract model of one suggested fix: the database type it applies to, reason texts, the
 * proposed solution, further information and an action identifier. Shorter constructors chain to
 * the six-argument one, filling missing texts with empty strings and the database type with All.
 */
using System.Runtime.Serialization;

namespace SBO.KnownError.Model
{
    [DataContract(Name = "Solution")]
    public class Solution
    {
        public Solution(DatabaseType databaseType, string reason, string reasonDetails, string possibleSolution,
            string moreInfo, string actionGuid)
        {
            DatabaseType = databaseType;
            Reason = reason;
            ReasonDetails = reasonDetails;
            PossibleSolution = possibleSolution;
            MoreInfo = moreInfo;
            ActionGuid = actionGuid;
        }

        /// <summary>
        /// Chains to the full constructor with an empty ActionGuid, then assigns the same five
        /// values again.
        /// </summary>
        public Solution(DatabaseType databaseType, string reason, string reasonDetails, string possibleSolution,
            string moreInfo)
            : this(databaseType, reason, reasonDetails, possibleSolution, moreInfo, string.Empty)
        {
            DatabaseType = databaseType;
            Reason = reason;
            ReasonDetails = reasonDetails;
            PossibleSolution = possibleSolution;
            MoreInfo = moreInfo;
        }

        public Solution(string reason, string possibleSolution, string moreInfo)
            : this(DatabaseType.All, reason, string.Empty, possibleSolution, moreInfo, string.Empty)
        {
        }

        public Solution(DatabaseType databaseType, string reason, string reasonDetails, string possibleSolution)
            : this(databaseType, reason, reasonDetails, possibleSolution, string.Empty, string.Empty)
        {
        }

        public Solution(string reason, string possibleSolution)
            : this(DatabaseType.All, reason, string.Empty, possibleSolution, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Leaves all strings null and DatabaseType at its default value.
        /// </summary>
        public Solution()
        {
        }

        /// <summary>
        /// Decides which requests see this solution in KnownError.GetSolutionsForError: All matches
        /// every requested database type.
        /// </summary>
        [DataMember(Name = "DatabaseType")]
        public DatabaseType DatabaseType { get; set; }

        [DataMember(Name = "Reason")]
        public string Reason { get; set; }

        [DataMember(Name = "ReasonDetails")]
        public string ReasonDetails { get; set; }

        [DataMember(Name = "PossibleSolution")]
        public string PossibleSolution { get; set; }

        [DataMember(Name = "MoreInfo")]
        public string MoreInfo { get; set; }

        [DataMember(Name = "ActionGuid")]
        public string ActionGuid { get; set; }

        /// <summary>
        /// Copies all six properties into a new instance; since strings are immutable, changing the
        /// copy's properties never affects the original.
        /// </summary>
        public Solution Clone()
        {
            return new Solution(DatabaseType, Reason, ReasonDetails, PossibleSolution, MoreInfo, ActionGuid);
        }
    }
}
