/*
 * A data-contract model of one known error: an Id, the causes that recognise it in an error text,
 * and the solutions offered when any cause matches, filtered by database type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SBO.KnownError.Model
{
    [DataContract(Name = "KnownError")]
    public class KnownError
    {
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        [DataMember(Name = "Causes")]
        public List<Cause> Causes { get; set; }

        [DataMember(Name = "Solutions")]
        public List<Solution> Solutions { get; set; }

        public KnownError(string id, List<Cause> causes, List<Solution> solutions)
        {
            Id = id;
            Causes = causes;
            Solutions = solutions;
        }

        public KnownError(string id)
        {
            Id = id;
            Causes = new List<Cause>();
            Solutions = new List<Solution>();
        }

        /// <summary>
        /// Leaves both lists null; DataContractSerializer doesn't run constructors either, so the
        /// Add methods create missing lists on demand.
        /// </summary>
        public KnownError()
        {
        }

        public void AddCause(Cause cause)
        {
            if (Causes == null)
                Causes = new List<Cause>();

            Causes.Add(cause);
        }

        public void AddCause(string cause, CompareType compareType = CompareType.Text)
        {
            if (Causes == null)
                Causes = new List<Cause>();

            Causes.Add(new Cause(cause, compareType));
        }

        public void AddSolution(Solution solution)
        {
            if (Solutions == null)
                Solutions = new List<Solution>();

            Solutions.Add(solution);
        }

        public bool IsKnowErrorAMatch(string error)
        {
            // False when Causes is null or empty; otherwise true as soon as one cause matches.
            return Causes != null && Causes.Any(x => x.IsErrorAMatch(error));
        }

        /// <summary>
        /// Returnes a List of possiblyble Solutions to the specified error on the specified database type
        /// </summary>
        /// <param name="error">The error which is checked in case of Causes</param>
        /// <param name="databaseType">The type of database on which the check is performed</param>
        /// <returns></returns>
        public List<Solution> GetSolutionsForError(string error, DatabaseType databaseType = DatabaseType.All)
        {
            if (IsKnowErrorAMatch(error))
            {
                // A request for type T keeps solutions typed All or T; with the default All only
                // solutions typed All remain.
                var possiblyblesolutions = Solutions.Where(x => x.DatabaseType == DatabaseType.All
                                                                || x.DatabaseType == databaseType).ToList();

                return possiblyblesolutions;
            }

            // A non-match returns a new empty list, never null.
            return new List<Solution>();
        }
    }
}
