/*
 * Moves lists of KnownError records between JSON files and memory for a set of controllers, each
 * of which supplies a file name and a local path. CreateErrorFiles serializes each controller's
 * generated list to its path. DownloadKnownErrorFilesFromAzure replaces local files with remote
 * copies where they can be fetched. ReadErrorsFromFile merges every controller's file into one
 * list. Files are written as UTF-16, and DataContractJsonSerializer handles both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using SBO.Enviroment;
using SBO.KnownError.Interface;
using SBO.KnownError.Model;

#pragma warning disable SG0018 // Override DataContract methods from a single location - We use this set of methods once

namespace SBO.KnownError.Control
{
    /// <summary>
    /// Controller for handling all error files.
    /// </summary>
    public class KnownErrorFilesController : IKnownErrorFilesController
    {
        /// <summary>
        /// The remote address of each file is this base followed by the controller's FileName.
        /// </summary>
        public const string AzureBaseUrl = "http://knownerror.vendor.example/knownerrors/";

        /// <inheritdoc />
        public void CreateErrorFiles(params IKnownErrorController[] knownErrorControllers)
        {
            foreach (IKnownErrorController controller in knownErrorControllers)
            {
                // Create list of known errors
                var knownErrors = controller.CreateKnownErrors();

                string knownErrorFilePath = controller.FilePath;
                string jsonData = CreateJsonFromObject(knownErrors);

                // Overwrites any existing file, using the same UTF-16 encoding (Encoding.Unicode)
                // as the download path.
                File.WriteAllText(knownErrorFilePath, jsonData, Encoding.Unicode);
            }
        }

        /// <inheritdoc />
        public void DownloadKnownErrorFilesFromAzure(params IKnownErrorController[] knownErrorControllers)
        {
            foreach (IKnownErrorController knownErrorController in knownErrorControllers)
            {
                // Controllers that are null or have a blank FilePath are skipped without error.
                if (string.IsNullOrWhiteSpace(knownErrorController?.FilePath) == false)
                {
                    try
                    {
                        var request = (HttpWebRequest)WebRequest.Create(new Uri(AzureBaseUrl + knownErrorController.FileName));

                        // The configured proxy is applied only when one is returned; otherwise the
                        // request keeps its default proxy setting.
                        var webProxy = Proxy.GetWebProxy();
                        if (webProxy != null) 
                        {
                            request.Proxy = webProxy;
                        }
                        // Each request is limited to 10 seconds, which is 10000 milliseconds.
                        request.Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;

                        using (var reader = new StreamReader(request.GetResponse().GetResponseStream()))
                        {
                            string result = reader.ReadToEnd();

                            result = result.Trim();

                            // The local file is overwritten only after the whole response has been
                            // read, so a failed download leaves the previous file in place.
                            File.WriteAllText(knownErrorController.FilePath, result, Encoding.Unicode);
                        }
                    }
                    catch
                    {
                        // Does not have to work here.
                    }
                }
            }
        }

        /// <inheritdoc />
        public List<Model.KnownError> ReadErrorsFromFile(params IKnownErrorController[] knownErrorControllers)
        {
            var knownErrors = new List<Model.KnownError>();

            foreach (IKnownErrorController knownErrorController in knownErrorControllers)
            {
                var errorFilePath = knownErrorController.FilePath;

                // A missing file throws and stops the whole read, and errors already collected
                // from earlier controllers are not returned.
                if (File.Exists(errorFilePath))
                {
                    string jsonList = File.ReadAllText(errorFilePath);
                    // File.ReadAllText detects the UTF-16 byte order mark written by
                    // File.WriteAllText with Encoding.Unicode.
                    knownErrors.AddRange(DeserializeObject<List<Model.KnownError>>(jsonList));
                }
                else
                {
                    throw new Exception("Could not read known error File: " + errorFilePath);
                }
            }

            return knownErrors;
        }

        /// <summary>
        /// Writes the text into a memory stream using the writer's default UTF-8 encoding, because
        /// the serializer reads from a stream rather than from a string.
        /// </summary>
        private static T DeserializeObject<T>(string json)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(json);
                    writer.Flush();
                    // The flush must come before the rewind; otherwise buffered text has not yet
                    // reached the stream and the serializer would see an empty or partial
                    // document.
                    stream.Position = 0;
                    var serializer = new DataContractJsonSerializer(typeof(T));
                    return (T)serializer.ReadObject(stream);
                }
            }
        }

        private string CreateJsonFromObject(List<Model.KnownError> knownErrors)
        {
            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(knownErrors.GetType());
                serializer.WriteObject(stream, knownErrors);
                // The serializer writes UTF-8 bytes, and rewinding lets the reader return the
                // whole document as one string.
                stream.Position = 0;
                using(var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
