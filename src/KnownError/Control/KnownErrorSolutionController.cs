/*
 * Finds solutions for an error text by matching it against known-error lists supplied by
 * IKnownErrorController implementations, choosing per call between built-in lists and downloaded
 * files. Two static collections are shared by all instances: the controller types already
 * downloaded in this session, which ResetDownloadedOnlineKnownError clears, and per-error match
 * counts, which CollectKnownErrorFeedback turns into feedback entries and then clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.AddonLogic;
using SBO.KnownError.Model;
using SBO.UI;

namespace SBO.KnownError.Control
{
    public class KnownErrorSolutionController
    {
        // Reset downloaded errors for a new session
        public static void ResetDownloadedOnlineKnownError()
        {
            DownloadedOnlineKnownErrors.Clear();
        }

        /// <summary>
        /// True only when the add-on data exists and the local known-errors menu item exists and is
        /// checked; any failure counts as false, so online files are the default.
        /// </summary>
        private bool GetKnownErrorsLocal()
        {
            try
            {
                if (Addon.AddonData != null)
                    if (B1MenuItem.ExistMenuItem("BOY_SBO_LOCAL_KNOWN_ERRORS"))
                        return B1MenuItem.GetMenuItem("BOY_SBO_LOCAL_KNOWN_ERRORS").Checked;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public List<Solution> GetSolutionsForError(string error, DatabaseType databaseType,
            params IKnownErrorController[] knownErrorControllers)
        {
            var localKnownError = GetKnownErrorsLocal();
            var solutionCollection = new List<Solution>();
            // Controllers are processed in order and their solutions appended, so the result may
            // hold duplicates when several lists match.
            foreach (var knowErrorController in knownErrorControllers)
            {
                List<KnownError.Model.KnownError> knownErrors;
                if (localKnownError)
                {
                    knownErrors = knowErrorController.CreateKnownErrors();
                }
                else
                {
                    try
                    {
                        // A download starts at most once per controller type per session, compared
                        // by full type name; it fetches files for every controller passed to this
                        // call, and a failed download is ignored so the existing file is still
                        // read.
                        if (IsNewVersionOfFileNeeded(knowErrorController))
                        {
                            if (DownloadedOnlineKnownErrors.All(x =>
                                x.GetType().FullName != knowErrorController.GetType().FullName))
                            {
                                DownloadedOnlineKnownErrors.Add(knowErrorController);
                                try
                                {
                                    new KnownErrorFilesController().DownloadKnownErrorFilesFromAzure(
                                        knownErrorControllers);
                                }
                                catch
                                {
                                }
                            }
                        }

                        knownErrors = new KnownErrorFilesController().ReadErrorsFromFile(knowErrorController);
                    }
                    catch
                    {
                        // Reading a missing or broken file falls back to the built-in list of that
                        // controller.
                        knownErrors = knowErrorController.CreateKnownErrors();
                    }
                }


                foreach (var knownError in knownErrors)
                {
                    var solutions = knownError.GetSolutionsForError(error, databaseType);
                    if (solutions.Any())
                    {
                        // Counts how often each known error produced at least one solution; a
                        // match whose solutions were all filtered out by database type is not
                        // counted.
                        if (FeedbackCollection.ContainsKey(knownError.Id))
                        {
                            FeedbackCollection[knownError.Id]++;
                        }
                        else
                        {
                            FeedbackCollection.Add(knownError.Id, 1);
                        }
                    }

                    // Add known solutions
                    solutionCollection.AddRange(solutions);
                }
            }

            return solutionCollection;
        }

        private bool IsNewVersionOfFileNeeded(IKnownErrorController knowErrorController)
        {
            try
            {
                // A missing file, a failing lookup or a last write at least five days old,
                // compared in UTC, all ask for a fresh download.
                var fileInfo = new FileInfo(knowErrorController.FilePath);

                if (!fileInfo.Exists)
                    return true;

                var lastWriteTime = fileInfo.LastWriteTime.ToUniversalTime();
                var fiveDaysBack = DateTime.UtcNow.AddDays(-5);

                if (lastWriteTime <= fiveDaysBack) return true;

                return false;
            }
            catch
            {
                return true;
            }
        }

        public List<Solution> GetSolutionsForError(Exception exception, DatabaseType databaseType,
            params IKnownErrorController[] knownErrorControllers)
        {
            // A null exception is passed on as a null error text.
            return GetSolutionsForError(exception?.ToString(), databaseType, knownErrorControllers);
        }

        public List<Feedback.Model.ModuleEntry> CollectKnownErrorFeedback()
        {
            var feedback = new List<Feedback.Model.ModuleEntry>();
            foreach (var item in FeedbackCollection)
            {
                // Example: a known error with Id X matched three times yields the entry
                // KnownError_X with value 3 and operation Append; the counts are cleared
                // afterwards so each report holds only matches since the previous collection.
                feedback.Add(new Feedback.Model.ModuleEntry("KnownError_" + item.Key, item.Value, Feedback.Model.Operation.Append));
            }
            FeedbackCollection.Clear();
            return feedback;
        }

        static Dictionary<string, int> FeedbackCollection = new Dictionary<string, int>();
        static List<IKnownErrorController> DownloadedOnlineKnownErrors = new List<IKnownErrorController>();
    }
}
