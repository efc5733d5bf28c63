/*
 * Builds display entries for a debugger list from the different debug event argument types. Each
 * static factory turns one kind of argument into a type label and a one-line description. It then
 * calls the private constructor, which records the local time and keeps the original argument
 * object. Callers read Timestamp, Type and Description for display and call GetArgs<T> to get the
 * original arguments back. T must match the argument class the entry was built from.
 */
using System;
using SBO.DataAccess;
using SBO.UI.Events;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents an entry in the <see cref="AddOnDebugger" />
    /// </summary>
    internal class AddonDebuggerEntryViewModel
    {
        /// <summary>
        /// Stored as object so one entry class can hold any of the argument classes; it can only be
        /// read back through GetArgs.
        /// </summary>
        private readonly object _args;

        /// <summary>
        ///     Initializes the entry
        /// </summary>
        /// <param name="type">Type of event</param>
        /// <param name="description">Description of event</param>
        /// <param name="args">Event arguments</param>
        private AddonDebuggerEntryViewModel(string type, string description, object args)
        {
            // ToShortTimeString uses the current culture and drops the date, so entries from
            // different days can show the same time text.
            Timestamp = DateTime.Now.ToShortTimeString();
            _args = args;
            Type = type;
            Description = description;
        }

        /// <summary>
        ///     Time of event
        /// </summary>
        public string Timestamp { get; }

        /// <summary>
        ///     Type of event
        /// </summary>
        public string Type { get; }

        /// <summary>
        ///     Description of event
        /// </summary>
        public string Description { get; }

        /// <summary>
        ///     Get the arguments of this event
        /// </summary>
        /// <typeparam name="T">Type of the argument. Should be one of the derived types of <see cref="DebugEventArgs" /></typeparam>
        /// <returns>Arguments</returns>
        public T GetArgs<T>()
        {
            // A direct cast: asking for a type the stored object is not throws
            // InvalidCastException rather than returning a default.
            return (T) _args;
        }

        internal static AddonDebuggerEntryViewModel CreateMenuEventEntry(MenuDebugEventArgs args)
        {
            var eventDetails = args.EventDetails;
            // The description packs MenuUID and the three flags into one line, for example
            // "MenuUid: 1281 (Before Action: True - BubbleEvent: True - InnerEvent: False)".
            return new AddonDebuggerEntryViewModel("MenuEvent",
                string.Format("MenuUid: {0} (Before Action: {1} - BubbleEvent: {2} - InnerEvent: {3})",
                    eventDetails.MenuUID, eventDetails.BeforeAction, eventDetails.BubbleEvent, eventDetails.InnerEvent),
                args);
        }

        internal static AddonDebuggerEntryViewModel CreateAddonEventEntry(AddOnDebugEventArgs args)
        {
            // The argument's Module becomes the type label, and its Description is used unchanged.
            return new AddonDebuggerEntryViewModel(args.Module, args.Description, args);
        }

        public static AddonDebuggerEntryViewModel CreateSqlEventEntry(SqlToExecuteEventArgs args)
        {
            // Stays "Unknown" when the provider matches none of the four cases below, giving the
            // label "SQL (Unknown)".
            var type = "Unknown";
            switch (args.Provider)
            {
                case SqlToExecuteEventProvider.Ado:
                    type = "ADO";
                    break;
                case SqlToExecuteEventProvider.Hana:
                    type = "HANA";
                    break;
                case SqlToExecuteEventProvider.Diapi:
                    type = "DIAPI";
                    break;
                case SqlToExecuteEventProvider.UiApi:
                    type = "UI-API";
                    break;
            }
            // On a HANA connection the entry shows the converted SQL text instead of the text as
            // first submitted.
            var sql = Addon.IsHanaConnection ? args.SqlToBeExecutedConverted : args.SqlToBeExecuted;
            return new AddonDebuggerEntryViewModel("SQL (" + type + ")", sql, args);
        }

        public static AddonDebuggerEntryViewModel CreateItemEventEntry(ItemDebugEventArgs args)
        {
            var description = string.Format("FormType: {0} - Event: {1} (BeforeAction: {2})  - Item: {3}",
                args.EventDetails.FormTypeEx, args.EventDetails.EventTypeEx, args.EventDetails.BeforeAction,
                args.EventDetails.ItemUID);
            // The column is appended only when ColUID is not blank, giving for example "... -
            // Item: 38 - Column: 1".
            if (!string.IsNullOrWhiteSpace(args.EventDetails.ColUID))
                description += " - Column: " + args.EventDetails.ColUID;
            return new AddonDebuggerEntryViewModel("ItemEvent", description, args);
        }

        public static AddonDebuggerEntryViewModel CreateDataEventEntry(DataDebugEventArgs args)
        {
            var description = string.Format(
                "FormType: {0} - Event: {1} (BeforeAction: {2}) - ObjectType: {3} - ObjectKey: {4}",
                args.EventDetails.FormTypeEx, args.EventDetails.EventTypeEx, args.EventDetails.BeforeAction,
                args.EventDetails.Type, args.EventDetails.ObjectKey);
            return new AddonDebuggerEntryViewModel("DataEvent", description, args);
        }

        public static AddonDebuggerEntryViewModel CreateDynamicSyntaxEventEntry(DynamicSyntaxReplaceEventArgs args)
        {
            // Environment.NewLine splits the description over two lines, so the After part starts
            // on its own line.
            var description = "Before: " + args.Before + Environment.NewLine + " - After: " + args.After;
            return new AddonDebuggerEntryViewModel("Dynamic Syntax Replace", description, args);
        }
    }
}
