/*
 * Sends XML shop requests for this unit to a statistics server and reports the results through
 * events. The public Get/Update methods build the request body from the device identifiers, hand
 * it to WebRequestHelper, and the request-created callbacks start BeginGetResponse; the response
 * callbacks parse the reply and raise ServerShopDataReceived or ServerShopDataUpdated. Failures at
 * any stage go through OnExceptionOccured, which also clears the cached ServerShopData. Local shop
 * data is read from and written back to GenesisIni, with the ini file saved after each write.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Exodus.Connector;
using Exodus.Core.Properties;

namespace Exodus.Core.Helpers
{
    public class UnitToShopMatchingRequestsHelper
    {
        /// <summary>
        /// Placeholders are serial, unit hash, an optional extra element line, and the operation
        /// name; values are inserted as-is with string.Format, so they are not XML-escaped.
        /// </summary>
        private const string REQUEST_FORMAT = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n" +
                                              "<request>\r\n" +
                                              "    <get_shops>\r\n" +
                                              "        <serial>{0}</serial>\r\n" +
                                              "        <ume_id>{1}</ume_id>\r\n" +
                                              "        {2}\r\n" +
                                              "        <operation>{3}</operation>\r\n" +
                                              "    </get_shops>\r\n" +
                                              "</request>";
        public delegate void ServerResponseErrorDelegate(string errorMsg);
        public event ServerResponseErrorDelegate ServerResponseError;

        public delegate void ExeptionDelegate(Exception ex, string errorMessage);
        public event ExeptionDelegate ExceptionOccured;

        public event ServerShopDataReceivedDelegate ServerShopDataReceived;
        public delegate void ServerShopDataReceivedDelegate(UnitShopData serverShopData);
       
        public event ServerShopDataUpdatedDelegate ServerShopDataUpdated;
        public delegate void ServerShopDataUpdatedDelegate(UnitShopData serverShopData);


        /// <summary>
        /// Builds a new object from GenesisIni on every read, so it reflects the current ini values
        /// but gives no ShopDbId.
        /// </summary>
        public static UnitShopData LocalShopData
        {
            get { return GetLocalUnitShopData(); }
        }

        /// <summary>
        /// Set by the get-response callback and cleared to null by any reported exception or server
        /// error.
        /// </summary>
        public UnitShopData ServerShopData { get; private set; }

        /// <summary>
        /// Recomputed on each use, so settings changes take effect on the next request and an empty
        /// server name is reported again every time.
        /// </summary>
        private string ServerUrl
        {
            get { return BuildServerUrl(); }
        }

        private string BuildServerUrl()
        {
            var ServerAddress = Settings.Default.StatisticsServerName;
            if (string.IsNullOrEmpty(ServerAddress))
            {
                OnExceptionOccured(new WebRequestHelperException(Strings.EmptyServerNameUrl),
                                   Strings.EmptyServerNameUrl);
                // Callers still get a string, so the empty URL goes on to WebRequestHelper after
                // the exception event has fired.
                return string.Empty;
            }
            ServerAddress = ServerAddress.Replace("www.", "");
            if (ServerAddress.IndexOf("http") == -1)
            {
                ServerAddress = "https://" + ServerAddress;
            }
            return string.Format("{0}/sync/shop.php", ServerAddress);
        }

        /// <summary>
        /// An empty shop id leaves the shop_code element out, so the request is identified only by
        /// the device serial and hash.
        /// </summary>
        public void GetServerDataForUnitAsync()
        {
            GetServerDataForShopAsync(string.Empty);
        }

        public void GetServerDataForShopAsync(string shopId)
        {
            string requestUrl = PrepareGetShopInfoXml(shopId);
            try
            {
                // Only WebRequestHelperException is caught here; the response arrives later
                // through GetServerDataForShopRequestCreated.
                WebRequestHelper.ConstructXmlRequestAsync(ServerUrl, requestUrl, GetServerDataForShopRequestCreated);
            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "Failed to construct Web Request");
            }
        }

        public void UpdateServerDataForShopAsync(string shopDbId)
        {
            // Sends operation "set" with the shop's database id instead of a shop code.
            string requestUrl = PrepareUpdateShopInfoXml(shopDbId);
            try
            {
                WebRequestHelper.ConstructXmlRequestAsync(ServerUrl, requestUrl, UpdateServerDataForShopRequestCreated);
            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "Failed to construct Web Request");
            }
        }

        private void GetServerDataForShopRequestCreated(HttpWebRequest webRequest)
        {
            // A null request means construction failed inside WebRequestHelper; the failure is
            // reported with no exception object.
            if (webRequest == null)
            {
                OnExceptionOccured(null, "Failed to communicate with server");                
                return;
            }
            // The request itself is passed as state so the response callback can complete it from
            // the IAsyncResult.
            webRequest.BeginGetResponse(OnGetServerDataForShopResponse, webRequest);
        }

        private void UpdateServerDataForShopRequestCreated(HttpWebRequest webRequest)
        {
            if (webRequest == null)
            {
                OnExceptionOccured(null, "Failed to communicate with server");
                return;
            }
            webRequest.BeginGetResponse(OnUpdateServerDataForShopResponse, webRequest);
        }

        #region LocalData
        private static UnitShopData GetLocalUnitShopData()
        {
            return new UnitShopData
                       {
                           ShopAddress = GenesisIni.LocalShopData.ShopAddress,
                           ShopId = GenesisIni.LocalShopData.ShopID,
                           ShopName = GenesisIni.LocalShopData.ShopName
                       };
        }

        /// <summary>
        /// Copies address, id and name only; ShopDbId is not kept locally. Save writes the whole
        /// ini file.
        /// </summary>
        public void UpdateLocalUnitShopData(UnitShopData serverData)
        {
            GenesisIni.LocalShopData.ShopAddress = serverData.ShopAddress;
            GenesisIni.LocalShopData.ShopID = serverData.ShopId;
            GenesisIni.LocalShopData.ShopName = serverData.ShopName;
            DataSource.IniFile.Save();
        }
        #endregion

        #region Parse

        /// <summary>
        /// A root-level error element raises ServerResponseError and yields null; any parse or
        /// other exception is reported with the raw response and also yields null, so callers only
        /// need a null check.
        /// </summary>
        private UnitShopData ParseServerShopData(string response)
        {
            try
            {
                var elmRoot = XElement.Parse(response);

                var elmError = elmRoot.Element("error");
                if (elmError != null)
                {
                    if (ServerResponseError != null)
                        ServerResponseError(elmError.Value);
                    ServerShopData = null;
                }
                else
                {
                    // Missing elements become empty strings through GetElementValue rather than
                    // failing the parse.
                    var shopData = new UnitShopData
                                       {
                                           ShopAddress = GetElementValue(elmRoot, "shop_address"),
                                           ShopId = GetElementValue(elmRoot, "shop_code"),
                                           ShopName = GetElementValue(elmRoot, "shop_name"),
                                           ShopDbId = GetElementValue(elmRoot, "shop_dbid"),
                                       };
                    return shopData;
                }
            }
            catch (Exception ex)
            {
                OnExceptionOccured(ex, "GetServerShopData response:" + response);
            }
            return null;
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Runs as the BeginGetResponse completion callback, so the received event is raised from
        /// that callback rather than from the caller of GetServerDataForShopAsync.
        /// </summary>
        private void OnGetServerDataForShopResponse(IAsyncResult asyncResult)
        {
            string response = string.Empty;
            try
            {
                response = WebRequestHelper.ResponseToString(asyncResult);

                // A null result here overwrites any earlier cached data.
                ServerShopData = ParseServerShopData(response);

                if (ServerShopData != null)
                {
                    OnServerShopDataReceived(ServerShopData);
                }

            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "OnGetShopInfoResponse");

            }
        }

        private void OnServerShopDataReceived(UnitShopData serverShopData)
        {
            if (ServerShopDataReceived != null)
                ServerShopDataReceived(serverShopData);
        }

        /// <summary>
        /// Clearing ServerShopData first means handlers see no cached data while handling the
        /// error.
        /// </summary>
        private void OnExceptionOccured(Exception ex, string errorMsg)
        {
            ServerShopData = null;
            if (ExceptionOccured != null)
                ExceptionOccured(ex, errorMsg);
        }

        private void OnUpdateServerDataForShopResponse(IAsyncResult ar)
        {
            string response = string.Empty;
            try
            {
                // Only WebRequestHelperException is caught; parsing errors are already handled
                // inside ParseServerShopData.
                response = WebRequestHelper.ResponseToString(ar);

                var updatedShopData = ParseServerShopData(response);

                if (updatedShopData != null)
                {
                    OnServerShopDataUpdated(ServerShopData);
                }
            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "OnUpdateShopInfoResponse");
            }
        }

        private void OnServerShopDataUpdated(UnitShopData serverShopData)
        {
            if (ServerShopDataUpdated != null)
                ServerShopDataUpdated(serverShopData);
        }
        #endregion

        /// <summary>
        /// Searches all descendants, not just direct children, and returns the first match in
        /// document order; an absent element gives an empty string.
        /// </summary>
        private string GetElementValue(XElement elmParent, string name)
        {
            var element = elmParent.Descendants(name).FirstOrDefault();
            if (element != null)
                return element.Value;
            return string.Empty;
        }

        #region GetRequest

        private string PrepareUpdateShopInfoXml(string shop_dbid)
        {
            string AdditionalInfo = string.Format("<shop_dbid>{0}</shop_dbid>", shop_dbid);
            return PrepareRequestXml(AdditionalInfo, "set");
        }

        /// <summary>
        /// Null and empty ids are treated the same: both omit the shop_code element.
        /// </summary>
        private string PrepareGetShopInfoXml(string shopId)
        {
            string additionalInfo = string.Empty;
            if (!string.IsNullOrEmpty(shopId))
            {
                additionalInfo = string.Format("<shop_code>{0}</shop_code>", shopId);
            }
            return PrepareRequestXml(additionalInfo, "get");
        }

        /// <summary>
        /// The serial comes from DeviceIdProvider's string form and the unit id from its hash form,
        /// both read at call time.
        /// </summary>
        private string PrepareRequestXml(string additionalInfo, string operationName)
        {
            string uniqueId = DeviceIdProvider.Instance.AsString;
            string umeId = DeviceIdProvider.Instance.AsUnitHash;
            return string.Format(REQUEST_FORMAT, uniqueId, umeId, additionalInfo, operationName);
        }
        #endregion

        #region UnitShopData
        /// <summary>
        /// Plain data holder shared by the local ini copy and parsed server replies.
        /// </summary>
        public class UnitShopData
        {
            public string ShopId { get; set; }

            /// <summary>
            /// ShopName starts as a resource placeholder text, so a new object with no name
            /// assigned shows that text instead of null.
            /// </summary>
            private string _shopData = Strings.UnitShopData_ShopDataNotSet;
            public string ShopName
            {
                get { return _shopData; }
                set { _shopData = value; }
            }

            public string ShopAddress { get; set; }
            public string ShopDbId { get; set; }
            public string ErrorMessage { get; set; }
        }
        #endregion
    }
}
