/*
 * Sends HTTP requests with an optional bearer token and reads the whole response into a string.
 * SendPostRequest writes the given string as a UTF-8 body under whatever verb the caller passes,
 * while SendRequest picks GET or POST depending on whether a body is given. Both turn off the
 * Expect: 100-continue handshake. Error statuses come out of GetResponse as a WebException rather
 * than as a returned code.
 */
using System.IO;
using System.Net;
using System.Text;

namespace SBO.AddonLogic.Control
{
    internal static class HttpElderixPortalServiceHelper
    {
        internal static HttpStatusCode SendPostRequest(string url, string method, string data, string contentType, string accessToken)
        {
            // Discards the response body through the out discard and keeps only the status.
            return SendPostRequest(url, method, data, contentType, accessToken, out string _);
        }

        internal static HttpStatusCode SendPostRequest(string url, string method, string data, string contentType, string accessToken, out string responseString)
        {
            // Set first so that callers see null when the response has no stream.
            responseString = null;
            var request = (HttpWebRequest)WebRequest.Create(url);

            if (accessToken != null)
            {
                request.Headers.Add(HttpRequestHeader.Authorization, $"Bearer {accessToken}");
            }

            request.Method = method;

            var json = data;
            var dataAsBytes = Encoding.UTF8.GetBytes(json);

            request.ContentType = contentType;
            // The length is the UTF-8 byte count, not the character count: "é" is one char but two
            // bytes, so ContentLength must come from the encoded array.
            request.ContentLength = dataAsBytes.Length;
            // Sends the body at once instead of waiting for a 100 Continue reply from the server.
            request.ServicePoint.Expect100Continue = false;

            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(dataAsBytes, 0, dataAsBytes.Length);
            }

            // GetResponse throws WebException for 4xx and 5xx replies, so only other statuses
            // reach the return below.
            using (var response = request.GetResponse())
            {
                using (Stream receiveStream = response.GetResponseStream())
                {
                    if (receiveStream == null)
                    {
                        // SeeOther marks a missing stream, and responseString stays null in that
                        // case.
                        return HttpStatusCode.SeeOther;
                    }

                    using (var readStream = new StreamReader(receiveStream))
                    {
                        responseString = readStream.ReadToEnd();
                    }

                    return ((HttpWebResponse)response).StatusCode;
                }
            }
        }

        internal static string SendRequest(string url, string postData, out HttpStatusCode statusCode, string contentType = "text/json", string accessToken = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);

            if (accessToken != null)
            {
                request.Headers.Add(HttpRequestHeader.Authorization, $"Bearer {accessToken}");
            }

            request.ContentType = contentType;
            request.ServicePoint.Expect100Continue = false;

            // A null body selects GET; any other string, even an empty one, is posted.
            if (postData == null)
            {
                request.Method = "GET";
            }
            else
            {
                request.Method = "POST";
                var requestStream = request.GetRequestStream();

                // Disposing the writer flushes the body and closes the request stream before the
                // response is requested.
                using (var writer = new StreamWriter(requestStream))
                {
                    writer.Write(postData);
                }
            }

            using (var response = request.GetResponse())
            {
                // The status is captured before reading, so it is set even when the body stream is
                // missing.
                statusCode = ((HttpWebResponse)response).StatusCode;

                using (var responseStream = response.GetResponseStream())
                {
                    if (responseStream == null)
                    {
                        return "NO RESPONSE";
                    }

                    using (var reader = new StreamReader(responseStream))
                    {
                        var output = reader.ReadToEnd();
                        return output;
                    }
                }
            }
        }
    }
}
