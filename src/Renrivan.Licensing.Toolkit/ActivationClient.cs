/*
 * Talks to the activation server, whose base address is read from the ActivationAddress app
 * setting on every use. Each request sends the licence key in the X-LicenseKey header through one
 * shared WebClient, which Dispose releases. A request without data is a GET that returns text;
 * with data, the ActivationData is serialized to XML and sent with the given verb. LoadLicense and
 * CreateActivationKey turn an HTTP 403 into null, while DeleteActivation lets it throw.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Renrivan.Licensing.SharePoint;

namespace Renrivan.Licensing.Toolkit
{
    public sealed class ActivationClient : IDisposable
    {
        private readonly WebClient _client = new WebClient();

        public static Uri ActivationAddress
        {
            get { return new Uri(ConfigurationManager.AppSettings["ActivationAddress"]); }
        }

        public static Uri DownloadAddress
        {
            // Resolved relative to ActivationAddress, so that address needs a trailing slash, or
            // its last path segment is replaced by download/.
            get { return new Uri(ActivationAddress, "download/"); }
        }

        public LicenseData LoadLicense(string key)
        {
            var text = Refusable(() => Send(key, "license", "GET", null));
            return text == null ? null : (LicenseData)new XmlSerializer(typeof(LicenseData)).Deserialize(new StringReader(text));
        }

        public string CreateActivationKey(string key, ActivationData data)
        {
            return Refusable(() => Send(key, "activation", "POST", data));
        }

        public void DeleteActivation(string key, ActivationData data)
        {
            Send(key, "activation", "DELETE", data);
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        private string Send(string key, string path, string method, ActivationData data)
        {
            _client.Headers["X-LicenseKey"] = key;
            var address = new Uri(ActivationAddress, path);
            if (data == null)
                return _client.DownloadString(address);
            var body = new StringWriter();
            new XmlSerializer(typeof(ActivationData)).Serialize(body, data);
            _client.Headers[HttpRequestHeader.ContentType] = "application/xml";
            return _client.UploadString(address, method, body.ToString());
        }

        /// <summary>
        /// Any other WebException, including one with no response at all, fails the filter and
        /// propagates.
        /// </summary>
        private static string Refusable(Func<string> request)
        {
            try
            {
                return request();
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Forbidden)
            {
                return null;
            }
        }
    }
}
