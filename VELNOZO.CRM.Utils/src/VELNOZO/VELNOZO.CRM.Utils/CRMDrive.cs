/*
 * Talks to a file service over HTTP: it downloads a file's bytes by id and uploads a file as
 * multipart form data, returning the service's XML reply as a dictionary. Every request is signed
 * the same way. getMicroTime gives a microsecond timestamp, sent as X-MICROTIME. HashHMAC computes
 * HMAC-SHA256 over the request path followed by that timestamp, keyed with the constructor's
 * secret, and HashDecode turns it into the hex X-HASH header. Failures caught in the try blocks
 * show a MessageBox and return an empty array or an error dictionary instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Xml.Linq;

namespace VELNOZO.CRM.Utils
{
    public class CRMDrive
    {
        private const string VERSION = "VELNOZO/CRMDriveAPI 1.0.0";

        /// <summary>
        /// UTF-8 bytes of the constructor's secret, used as the HMAC key for every request
        /// signature.
        /// </summary>
        byte[] secret_key;
        /// <summary>
        /// Joined to paths such as "/file/{id}" by plain concatenation, so no slash is added or
        /// removed.
        /// </summary>
        string baseURL;

        public CRMDrive(string initURL, string secret)
        {
            baseURL = initURL;
            secret_key = StringEncode(secret);
        }

        /// <summary>
        /// Downloads the body into memory in 1024-byte chunks; the request signing and error
        /// handling match GetFile.
        /// </summary>
        public byte[] GetFile1(string id)
        {
            string path = "/file/" + id;

            var request = (HttpWebRequest)WebRequest.Create(baseURL + path);
            string microTime = this.getMicroTime();
            request.UserAgent = VERSION;
            request.Headers["X-MICROTIME"] = microTime;
            // The signed text is the path and timestamp with no separator: id "42" with microtime
            // "123" signs "/file/42123". The base URL is not covered.
            request.Headers["X-HASH"] = HashDecode(
                HashHMAC(path + microTime)
            );
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Only 2xx codes yield a body; any other code that reaches here returns an
                    // empty array.
                    if (response.StatusCode >= HttpStatusCode.OK && response.StatusCode <= (HttpStatusCode)299)
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (MemoryStream content = new MemoryStream())
                            {
                                int readCount;
                                do
                                {

                                    byte[] buffer = new byte[1024];
                                    readCount = stream.Read(buffer, 0, buffer.Length);
                                    content.Write(buffer, 0, readCount);
                                }
                                while (stream.CanRead && readCount > 0);
                                return content.ToArray();
                            }
                        }
                    }
                    else
                    {
                        return new byte[0];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new byte[0];
            }
        }

        /// <summary>
        /// Same request and signing as GetFile1, but copies the whole response in one Stream.CopyTo
        /// call.
        /// </summary>
        public byte[] GetFile(string id)
        {
            string path = "/file/" + id;

            var request = (HttpWebRequest)WebRequest.Create(baseURL + path);
            string microTime = this.getMicroTime();
            request.UserAgent = VERSION;
            request.Headers["X-MICROTIME"] = microTime;
            request.Headers["X-HASH"] = HashDecode(
                HashHMAC(path + microTime)
            );
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode >= HttpStatusCode.OK && response.StatusCode <= (HttpStatusCode)299)
                    {
                        using (Stream stream = response.GetResponseStream())
                        using (MemoryStream content = new MemoryStream())
                        {
                            stream.CopyTo(content);
                            return content.ToArray();
                        }
                    }
                    else
                    {
                        return new byte[0];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new byte[0];
            }
        }

        public Dictionary<string, string> UploadFile(string fileName, string fileContentType, byte[] fileData)
        {
            String path = "/upload";
            Uri uri = new Uri(baseURL + path);
            // Format "N" renders the Guid as 32 hex digits without hyphens, so each upload gets a
            // fresh boundary.
            String boundary = String.Format("----------{0:N}", Guid.NewGuid());
            Dictionary<string, string> formDatas = new Dictionary<string, string> {
                { "name", fileName}
            };
            // The body is built in full first so its exact length can be set as ContentLength
            // before writing.
            byte[] data = GetFormData(boundary, formDatas, fileName, fileContentType, fileData);

            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.UserAgent = VERSION;
            request.ContentLength = data.Length;

            var microTime = this.getMicroTime();
            request.Headers["X-MICROTIME"] = microTime;
            // Signs "/upload" plus the timestamp; the form fields and file bytes are not part of
            // the signature.
            request.Headers["X-HASH"] = HashDecode(
                HashHMAC(path + microTime)
            );

            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Close();
            }

            try
            {
                // The status code is not checked here; the reply goes to ParseResponse, and a
                // parse failure also lands in the catch below.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                return this.ParseResponse(response);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new Dictionary<string, string>
                {
                    {"status", "false"},
                    {"message", "HTTP Request Error"}
                };
            }
        }


        /// <summary>
        /// Turns the root's direct child elements into name/value pairs:
        /// &lt;r&gt;&lt;status&gt;true&lt;/status&gt;&lt;id&gt;7&lt;/id&gt;&lt;/r&gt; gives
        /// status="true" and id="7". A repeated child name makes Add throw, and a nested element's
        /// Value joins all of its descendant text.
        /// </summary>
        private Dictionary<string, string> ParseResponse(HttpWebResponse r)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            using (var reader = new StreamReader(r.GetResponseStream()))
            {
                foreach (XElement el in XElement.Parse(reader.ReadToEnd()).Elements())
                {
                    result.Add(el.Name.LocalName, el.Value);
                }

            }

            return result;
        }

        /// <summary>
        /// Builds the multipart body with one part per form field, then the file part named
        /// "attachment" with the given file name, then the closing boundary. A null content type
        /// becomes application/octet-stream.
        /// </summary>
        private byte[] GetFormData(String boundary, Dictionary<string, string> formData, String fileName, String fileContentType, byte[] fileData)
        {
            MemoryStream postData = new MemoryStream();

            foreach (KeyValuePair<string, string> form in formData)
            {
                string formText = String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}", boundary, form.Key, form.Value);
                postData.Write(Encoding.UTF8.GetBytes(formText), 0, Encoding.UTF8.GetByteCount(formText));
                postData.Write(Encoding.UTF8.GetBytes("\r\n"), 0, Encoding.UTF8.GetByteCount("\r\n"));
            }
            string fileHeader = String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n", boundary, "attachment", fileName, fileContentType ?? "application/octet-stream");

            postData.Write(Encoding.UTF8.GetBytes(fileHeader), 0, Encoding.UTF8.GetByteCount(fileHeader));
            postData.Write(fileData, 0, fileData.Length);

            // The "--" after the boundary marks the last part.
            var footer = "\r\n--" + boundary + "--\r\n";
            postData.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));

            return postData.ToArray();
        }

        private void WriteToStream(Stream s, string txt)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(txt);
            s.Write(bytes, 0, bytes.Length);
        }

        private void WriteToStream(Stream s, byte[] bytes)
        {
            s.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Creates a new HMACSHA256 keyed with secret_key on each call; the hash is 32 bytes.
        /// </summary>
        private byte[] HashHMAC(string message)
        {
            var hmacsha256 = new HMACSHA256(secret_key);

            return hmacsha256.ComputeHash(StringEncode(message));
        }

        private byte[] StringEncode(string text)
        {
            return System.Text.Encoding.UTF8.GetBytes(text);
        }

        private string HashDecode(byte[] hash)
        {
            // For bytes {0xAB, 0x01} BitConverter gives "AB-01"; dropping the hyphens and
            // lowercasing yields "ab01", so a 32-byte HMAC becomes 64 hex characters.
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        private string getMicroTime()
        {
            // Ticks are 100-nanosecond units, so dividing by 10 gives whole microseconds since the
            // Unix epoch.
            return ((DateTime.UtcNow - new DateTime(1970, 1, 1)).Ticks / 10).ToString();
        }

    }
}
