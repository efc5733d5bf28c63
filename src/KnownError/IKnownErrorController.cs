/*
 * Describes a source of known errors by its version, file name and file path, together with a
 * method that builds the list of errors.
 */
using System.Collections.Generic;
using SBO.KnownError.Model;

namespace SBO.KnownError
{
    public interface IKnownErrorController
    {
        string Version { get; }

        string FileName { get; }

        string FilePath { get; }

        List<SBO.KnownError.Model.KnownError> CreateKnownErrors();
    }
}
