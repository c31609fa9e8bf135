using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Exodus.Connector;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Helper class to send/receive shop information from Zalvetor servers
    /// Please use the DeviceIdProvider class to identify the Unit and shop
    /// Terms:
    /// Shop - refers to the shop that used the Unit
    /// Unit - refers to the Genesis hardware unit
    /// </summary>
    public class UnitToShopMatchingHelper
    {
        /// <summary>
        /// Data structure to hold Unit-Shop information
        /// </summary>
        public class UnitShopData
        {
            /// <summary>
            /// An identifier for the shop 
            /// </summary>
            public string ShopId { get; set; }

            /// <summary>
            /// Name of the shop
            /// </summary>
            public string ShopName
            {
                get => _shopData;
                set => _shopData = value;
            }

            /// <summary>
            /// Address of the shop
            /// </summary>
            public string ShopAddress { get; set; }

            /// <summary>
            /// Database identifier for shop
            /// </summary>
            public string ShopDbId { get; set; }

            /// <summary>
            /// Stores an error message, if one it encountered while transacting with Zalvetor server
            /// </summary>
            public string ErrorMessage { get; set; }
            private string _shopData = Strings.UnitShopData_ShopDataNotSet;
        }

        #region Web request static members

        /// <summary>
        /// REQUEST XML FORMAT
        /// serial is the serial number of the device
        /// ume_id is a unique ID formed from the ELOM and ACT
        /// Additional information could be the shop data in a get_shops operation
        /// operation to be performed: set/get
        /// </summary>
        private const string REQUEST_FORMAT =
@"<?xml version=""1.0"" encoding=""UTF-8"" ?>
<request>
    <get_shops>
        <serial>{0}</serial>
        <ume_id>{1}</ume_id>
        {2}
        <operation>{3}</operation>
    </get_shops>
</request>";
        #endregion

        #region Event handlers

        /// <summary>
        /// Event occurs when static network helper encounters an error response
        /// </summary>
        public event ServerResponseErrorDelegate ServerResponseError;

        /// <summary>
        /// Event occurs when an exception occurs 
        /// </summary>
        public event ExeptionDelegate ExceptionOccured;
        
        /// <summary>
        /// Event occurs when shop information is available
        /// </summary>
        public event ServerShopDataReceivedDelegate ServerShopDataReceived;
        
        /// <summary>
        /// Event occurs when Unit-Shop data is updated on the server
        /// </summary>
        public event ServerShopDataUpdatedDelegate ServerShopDataUpdated;
        #endregion

        #region Delegate definitions
        /// <summary>
        /// Error socket response from Zalvetor server
        /// </summary>
        /// <param name="errorMsg"></param>
        public delegate void ServerResponseErrorDelegate(string errorMsg);
        /// <summary>
        /// Exception data type for error messages
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="errorMessage"></param>
        public delegate void ExeptionDelegate(Exception ex, string errorMessage);
        /// <summary>
        /// Called when shop data is recvd from Zalvetor server
        /// </summary>
        /// <param name="serverShopData"></param>
        public delegate void ServerShopDataReceivedDelegate(UnitShopData serverShopData);
        /// <summary>
        /// Called when shop data is updated
        /// </summary>
        /// <param name="serverShopData"></param>
        public delegate void ServerShopDataUpdatedDelegate(UnitShopData serverShopData);
        #endregion
        
        private static Properties.Settings Settings => Properties.Settings.Default;

        /// <summary>
        /// Determines if the helper is enabled
        /// </summary>
        public static bool Enabled => Settings.AllowFeature_UnitToShopMatching;

        /// <summary>
        /// User's preference to form a Unit-Shop relationship on the server
        /// </summary>
        public static bool DontBugMeOptionSet
        {
            get => Settings.UnitToShopMatching_DontBugMe;
            set
            {
                Settings.UnitToShopMatching_DontBugMe = value;
                Settings.Save();
            }
        }

        /// <summary>
        /// Does the local unit data hold shop info
        /// </summary>
        public static bool ShopAlreadyAssigned => !string.IsNullOrEmpty(LocalShopData.ShopId);

        /// <summary>
        /// Shop data recorded on the local Unit
        /// </summary>
        public static UnitShopData LocalShopData => GetLocalUnitShopData();

        /// <summary>
        /// Data on Zalvetor servers for this Unit
        /// </summary>
        public UnitShopData ServerShopData { get; private set; }

        /// <summary>
        /// Generated url for Zalvetor server based on config settings
        /// </summary>
        private string ServerUrl => BuildServerUrl();

        #region Server side communication functions

        private string BuildServerUrl()
        {
            // Create Url to query the web server
            string serverName = Settings.StatisticsServerName;

            if (string.IsNullOrEmpty(serverName))
            {
                OnExceptionOccured(new WebRequestHelperException(Strings.EmptyServerNameUrl), Strings.EmptyServerNameUrl);
                return string.Empty;
            }
            // Remove the www prefix
            serverName = serverName.Replace("www.", "");

            // if nothing is there, append http
            if (serverName.IndexOf("http") == -1)
            {
                serverName = "https://" + serverName;
            }

            return String.Format("{0}/sync/shop.php", serverName);
        }

        /// <summary>
        /// Query Zalvetor server for shop information associated with a Unit
        /// </summary>
        public void GetDefaultServerRecordForUnit()
        {
            GetServerRecordForShopId(string.Empty);
        }

        /// <summary>
        /// Get Zalvetor server for shop information associated with a Shop id
        /// </summary>
        public void GetServerRecordForShopId(string shopId)
        {
            var requestData = PrepareGetShopInfoXml(shopId);
            try
            {
                WebRequestHelper.ConstructXmlRequestAsync(ServerUrl, requestData, GetServerDataForShopRequestCreated);
            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "Failed to construct Web Request");
            }
        }

        private void GetServerDataForShopRequestCreated(HttpWebRequest webRequest)
        {
            if (webRequest == null)
            {
                OnExceptionOccured(null, "Failed to communicate with server");
                return;
            }

            webRequest.BeginGetResponse(OnGetServerDataForShopResponse, webRequest);
        }

        /// <summary>
        /// Update the shop data on the Zalvetor server for this Unit
        /// </summary>
        /// <param name="shopDbId"></param>
        public void UpdateServerRecordForShop(string shopDbId)
        {
            var requestData = PrepareUpdateShopInfoXml(shopDbId);
            try
            {
                WebRequestHelper.ConstructXmlRequestAsync(ServerUrl, requestData, UpdateServerDataForShopRequestCreated);
            }
            catch (WebRequestHelperException ex)
            {
                OnExceptionOccured(ex, "Failed to construct Web Request");
            }
        }

        void UpdateServerDataForShopRequestCreated(HttpWebRequest webRequest)
        {
            if (webRequest == null)
            {
                OnExceptionOccured(null, "Failed to communicate with server");
                return;
            }

            webRequest.BeginGetResponse(OnUpdateServerDataForShopResponse, webRequest);
        }

        #endregion

        #region Local Unit communication functions

        private static UnitShopData GetLocalUnitShopData()
        {
            var localShopData = new UnitShopData()
            {
                ShopAddress = GenesisIni.LocalShopData.ShopAddress,
                ShopId = GenesisIni.LocalShopData.ShopID,
                ShopName = GenesisIni.LocalShopData.ShopName
            };
            return localShopData;
        }

        /// <summary>
        /// Save the shop data in the local Unit
        /// </summary>
        /// <param name="serverData"></param>
        public void SaveLocalUnitShopData(UnitShopData serverData)
        {
            GenesisIni.LocalShopData.ShopAddress = serverData.ShopAddress;
            GenesisIni.LocalShopData.ShopID = serverData.ShopId;
            GenesisIni.LocalShopData.ShopName = serverData.ShopName;
            DataSource.IniFile.Save();
        }

        #endregion

        private UnitShopData ParseServerShopData(string response)
        {
            try
            {
                var xEl = XElement.Parse(response);
                var errorEl = xEl.Element("error");
                if (errorEl != null)
                {
                    ServerResponseError?.Invoke(errorEl.Value);
                    ServerShopData = null;
                }
                else
                {
                    return new UnitShopData()
                    {
                        ShopAddress = GetElementValue(xEl, "shop_address"),
                        ShopId = GetElementValue(xEl, "shop_code"),
                        ShopName = GetElementValue(xEl, "shop_name"),
                        ShopDbId = GetElementValue(xEl, "shop_dbid")
                    };
                }
            }
            catch (Exception ex)
            {
                OnExceptionOccured(ex, "GetServerShopData response:" + response);
            }

            return null;
        }

        private void OnGetServerDataForShopResponse(IAsyncResult asyncResult)
        {
            try
            {
                var response = WebRequestHelper.ResponseToString(asyncResult);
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
            ServerShopDataReceived?.Invoke(serverShopData);
        }

        private void OnExceptionOccured(Exception ex, string errorMsg)
        {
            ServerShopData = null;
            ExceptionOccured?.Invoke(ex, errorMsg);
        }

        private void OnUpdateServerDataForShopResponse(IAsyncResult ar)
        {
            try
            {
                var response = WebRequestHelper.ResponseToString(ar);
                var errorEl = XElement.Parse(response).Element("error");
                if (errorEl != null)
                {
                    ServerResponseError?.Invoke(errorEl.Value);
                    return;
                }
                OnServerShopDataUpdated(ServerShopData);
            }
            catch (Exception ex)
            {
                OnExceptionOccured(ex, "OnUpdateShopInfoResponse");
            }
        }

        private void OnServerShopDataUpdated(UnitShopData serverShopData)
        {
            ServerShopDataUpdated?.Invoke(serverShopData);
        }

        private string GetElementValue(XElement elmParent, string name)
        {
            var ssEl = elmParent.Descendants(name);
            return ssEl.First().Value;
        }

        /// <summary>
        /// Prepare a XML request to update the shop information for a Unit
        /// </summary>
        /// <param name="shop_dbid"></param>
        /// <returns></returns>
        private string PrepareUpdateShopInfoXml(string shop_dbid)
        {
            string shopInfo = string.Format(@"<shop_dbid>{0}</shop_dbid>", shop_dbid);
            return PrepareRequestXml(shopInfo, "set");
        }

        /// <summary>
        /// Prepare a XML request to request shop information for a given shopId
        /// </summary>
        /// <param name="shopId"></param>
        /// <returns></returns>
        private string PrepareGetShopInfoXml(string shopId)
        {
            // shopId can be empty
            var shopInfo = string.Empty;
            
            if (!string.IsNullOrEmpty(shopId))
            {
                shopInfo = string.Format(@"<shop_code>{0}</shop_code>", shopId);
            }

            return PrepareRequestXml(shopInfo, "get");
        }

        /// <summary>
        /// Generates a XML request to send to a Zalvetor server
        /// </summary>
        /// <param name="additionalInfo"></param>
        /// <param name="operationName"></param>
        /// <returns></returns>
        private string PrepareRequestXml(string additionalInfo, string operationName)
        {
            var serialNumber = DeviceIdProvider.Instance.AsString;
            var hash = DeviceIdProvider.Instance.AsUnitHash;

            return string.Format(REQUEST_FORMAT, serialNumber, hash, additionalInfo, operationName);
        }

    }
}
