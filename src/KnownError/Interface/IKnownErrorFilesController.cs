/*
 * Contract for working with known-error files across any number of controllers: downloading them
 * from Azure, creating the error files, and reading the errors back into one list. Because of
 * params, callers may pass zero or more controllers.
 */
using System.Collections.Generic;
using SBO.KnownError.Model;

namespace SBO.KnownError.Interface
{
    public interface IKnownErrorFilesController
    {
        void DownloadKnownErrorFilesFromAzure(params IKnownErrorController[] knownErrorControllers);

        void CreateErrorFiles(params IKnownErrorController[] knownErrorControllers);

        List<Model.KnownError> ReadErrorsFromFile(params IKnownErrorController[] knownErrorControllers);
    }
}
