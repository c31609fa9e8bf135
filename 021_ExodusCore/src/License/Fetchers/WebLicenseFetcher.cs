using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Exodus.Core.Helpers;

namespace Exodus.Core.License.Fetchers
{
    /// <summary>
    /// This class is responible for getting the license from the License server (web server).
    /// </summary>
    internal class WebLicenseFetcher : LicenseFetcherBase
    {
        private readonly string _licenseServerURL;
        private readonly string _id;
        private readonly DateTime? _latestDate;

        public WebLicenseFetcher(string licenseServerURL, string serial, string id, DateTime? latestDate)
        {
            _licenseServerURL = licenseServerURL;
            _id = id;
            _serial = serial;
            _latestDate = latestDate;
        }

		/// <summary>
		/// Downloads the license from the license server.
		/// </summary>
		/// <returns>The downloaded license</returns>
        public override byte[] Fetch()
        {
            byte[] licence = GetLicenseWeb(_licenseServerURL, _serial, _id, _latestDate);

            return licence;
        }

		/// <summary>
		/// Sends a web request to the server and tries to parse the response.
		/// </summary>
        /// <param name="serial">The device serial number.</param> 
        /// <param name="id">The device secondary id.</param> 
		/// <param name="latestDate">The device latest date.</param>
		/// <param name="address">The server address.</param>
		/// <returns>The downloaded license.</returns>
        private static byte[] GetLicenseWeb(string address, string serial, string id, DateTime? latestDate)
        {
            var xml = CreateXML(serial, id, latestDate).ToString();

		    mLog.DebugFormat("Request details:{0}URI: {1}{0}Xml:{0}{2}", Environment.NewLine, address, xml);

            HttpWebRequest httpWebRequest = WebRequestHelper.ConstructXmlRequest(address, xml);

            byte[] licenseResponse;
            
            using (WebResponse webResponse = httpWebRequest.GetResponse())
            {
                // if the function 'GetResponseStream' throws an exception saying that:
                //                The remote server returned an error: (401) Unauthorized.
                // it means that the server could not authorized this Request
                using (var responseStream = webResponse.GetResponseStream())
                using (var responseReader = new BinaryReader(responseStream))
                {
                    licenseResponse = responseReader.ReadBytes((int) webResponse.ContentLength);
                    return IsLicense(licenseResponse) ? licenseResponse : null;
                }
            }
        }

		private static XElement CreateXML(string serial, string id, DateTime? date)
        {
           return new XElement("request",
                        new XElement("device",
                                     new XElement("serial", serial),
                                     new XElement("id", id),
                                     CreateXElementIfHasValue("latestDate", date, (argDate) => FormatDateStringForTheServer(argDate))
                                     ));
        }

        //The server is expecting the string to be indivisible (i.e. there is rules in there). 
        //Not containing '/' for example. 
        private static string FormatDateStringForTheServer(DateTime date)
        {
            string result = String.Format("{0:0000}/{1:00}/{2:00}", date.Year ,date.Month, date.Day);
            return result;
        }

        private static object CreateXElementIfHasValue<ValueType>(string name, ValueType? nullable, Func<ValueType, string> parse) where ValueType : struct
        {
            if(nullable == null)
                return null;
            
            return new XElement(name, parse(nullable.Value));
        }

        private static bool IsLicense(byte[] buffer)
        {
            if (buffer == null)
            {
                return false;
            }

            if (TryParseXml(buffer))
            {
                return false;
            }

            if (buffer.Length != Connector.LicenseWrapper.LicenseLengthV5)
            {
                mLog.Error("Wrong license length.");
                return false;
            }

            mLog.DebugFormat("Correct license length.");
            return true;
        }

        private static bool TryParseXml(byte[] buffer)
        {
            bool flag = false;
            try
            {
                XDocument x = XDocument.Parse(Encoding.ASCII.GetString(buffer));
                mLog.DebugFormat("Response XML:{0}{1}", Environment.NewLine, x.ToString());

                 flag = true;
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        // Private helper methods

		/// <summary>
		/// Checks the server response (based on mandatory tags).
		/// </summary>
		/// <param name="x">Server response.</param>
		/// <returns>True if response is ok.</returns>
        private static bool IsResponseOk(XDocument x)
        {
            try
            {
                // This is the "light" format
                // <response>
                //    <status>OK</status>
                //</response>

                return x.Root.Name.LocalName.ToString().ToLowerInvariant() == "response";
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
