using System;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents the model and the information about the selected company
    /// </summary>
    internal class ChooseSapBusinessOneModel
    {
        /// <summary>
        ///     Initializes the model
        /// </summary>
        /// <param name="processId">The process id of the company</param>
        /// <param name="validUntil">Until what time the company is valid</param>
        /// <param name="lastSelectedNumberOfMinutes">The last selected minutes to count lookup not on the valid until</param>
        public ChooseSapBusinessOneModel(int processId, DateTime validUntil, int lastSelectedNumberOfMinutes)
        {
            // Identifies the client process chosen by the user; the model does no lookup of its
            // own.
            ProcessId = processId;
            ValidUntil = validUntil;
            // Kept apart from ValidUntil so the previous choice of minutes can be shown again
            // without working it back from the time.
            LastSelectedNumberOfMinutes = lastSelectedNumberOfMinutes;
        }

        /// <summary>
        ///     The process id of the selected company
        /// </summary>
        public int ProcessId { get; }

        /// <summary>
        ///     Until what time the company is valid
        /// </summary>
        public DateTime ValidUntil { get; }

        /// <summary>
        ///     The last minutes selected
        /// </summary>
        public int LastSelectedNumberOfMinutes { get; }
    }
}
