/*
 * Records that a named server component on a given machine has checked in, keeping one row per
 * machine and component pair in a user table reached through the DataLayerInstance. Each call
 * reads every row, deletes rows for other pairs whose last check-in is 30 or more days old, then
 * updates the matching row or inserts a new one. Failures are logged rather than rethrown.
 */
using System;
using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    public static class ServerComponentCheckInLogController
    {
        public static void RegisterServerComponentActivity(DataLayerInstance dataLayerInstance,
            ServerComponentsCheckInLogEntry entry)
        {
            try
            {
                // A null entry does nothing at all, not even the purge of old rows.
                if (entry != null)
                {
                    var allEntries = dataLayerInstance.ObjectGenerator<ServerComponentsCheckInLogEntry>()
                        .GetRecords().ToList();

                    var entryInTable = allEntries.FirstOrDefault(
                        x => x.MachineName == entry.MachineName
                             && x.ServerComponentName == entry.ServerComponentName);

                    // A failed removal ends the loop, but it is caught here so the check-in below
                    // still runs.
                    try
                    {
                        foreach (var e in allEntries)
                        {
                            // The matching row is skipped even when stale because it is about to
                            // be overwritten. Another row last checked in 31 days ago is removed;
                            // one at 29.9 days is kept.
                            if (entryInTable != e)
                            {
                                var lastCheckIn = e.GetLastCheckInTimeAsDatetime();

                                if ((DateTime.Now - lastCheckIn).TotalDays >= 30)
                                {
                                    dataLayerInstance.UserTable.RemoveRecord(e);
                                }
                            }
                        }
                    }
                    catch (Exception removalException)
                    {
                        Log.WriteDefaultLogEntry($"Error trying to remove old Server Component Check-in Logs: {removalException}", LogEntryType.Error);
                    }

                    if (entryInTable != null)
                    {
                        // Copying Name and Code from the stored row makes UpdateRecord target that
                        // row.
                        entry.Name = entryInTable.Name;
                        entry.Code = entryInTable.Code;

                        dataLayerInstance.UserTable.UpdateRecord(entry);
                    }
                    else
                    {
                        var newEntryId = dataLayerInstance.UserTable.AddRecord(entry, UserTableAddOption.AutoIncrementCode);
                        entry.Code = newEntryId;
                        entry.Name = newEntryId;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry($"Error trying to register Server Component Check-in log: {e}", LogEntryType.Error);
            }
        }
    }
}
