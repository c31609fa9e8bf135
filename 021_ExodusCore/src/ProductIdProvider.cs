using System;
using System.Diagnostics;
using GenesisAlteraLib;
using Exodus.Core.Helpers.SensitiveDataLogger;
using DeviceIdProvider = Exodus.Core.DeviceIdProvider;
using Exodus.Types;
using Exodus.Core.Properties;

namespace Exodus.Core
{
    abstract class HwProductId : IProductIdProvider
    {
        private static ISensitiveDataLogger _logger;

        protected abstract LicenseProductId GetProductId();

        public static IProductIdProvider Create()
        {
            try
            {
                _logger = SensitiveDataLogger.Create();

                if (!GenesisAltera.IsFake())
                {
                    return new AlteraProductId(_logger);
                }
                else
                {
                    return new SwProductId(_logger);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError("HwProductId.Create failed. " + exception.ToString());
            }

            return new NoneProductId();
        }

        public LicenseProductId ProductId
        {
            get { return GetProductId(); }
        }
    }

    class AlteraProductId : HwProductId
    {
        private ISensitiveDataLogger _logger;

        public AlteraProductId(ISensitiveDataLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Determine the license product id
        /// </summary>
        /// <returns>LICENSE_PRODUCT_ID_UFED for UFED1x, LICENSE_PRODUCT_ID_UFED_MOBILE otherwise.</returns>
        protected override LicenseProductId GetProductId()
        {
            var pid = LicenseProductId.DBG;
            try
            {
                Trace.Assert(!GenesisAltera.IsFake(), "Genesis altera not found");

                return GenesisAltera.IsUfed() ? LicenseProductId.UfedAdvanced : LicenseProductId.UfedMobile;
            }
            catch (Exception exception)
            {
                _logger.LogError("AlteraProductId.GetProductId() failed. " + exception.ToString());
                pid = LicenseProductId.DBG;
            }

            _logger.LogDebug(string.Format("GetProductIdFromAltera() pid: {0}", pid));
            return pid;
        }
    }

    class NoneProductId : IProductIdProvider
    {
        public LicenseProductId ProductId
        {
            get { return LicenseProductId.DBG; }
        }
    }

    /// <summary>
    /// A static class that holds the logic for choosing the license product id - UFED, UFED-MOBILE, DEMO and DBG
    /// </summary>
    internal static class LicenseProductIdProvider
    {
        readonly static ISensitiveDataLogger _logger = SensitiveDataLogger.Create();

        /// <summary>
        /// Returns the license product id according to the following logic
        /// 0. Initialize the device id provider 
        /// 1. Get the pid from SW 
        /// 2. Check with the DeviceIdProvider if the device we are running on is a white listed device. IF and only if it is a white listed device, then the pid will be the SW pid
        /// 3. Get the pid from HW (API call to IsUFED)
        /// 4. match the sw pid and hw pid
        /// </summary>
        /// <returns>A LICENSE_PRODUCT_ID object according to the logic describe above</returns>
        public static LicenseProductId GetProductId()
        {
            var resultPid = LicenseProductId.DBG;

            var swPid = new SwProductId(_logger).ProductId;
            _logger.LogDebug("GetProductId() -");

            if (DeviceIdProvider.Instance.IsInWhiteList)
            {
                _logger.LogDebug(" device id is in the list. using software pid " + swPid);
                return swPid;
            }

            _logger.LogDebug(" device id is out of the list. matching with hardware");

            var hwPid = HwProductId.Create().ProductId;
            if(hwPid == swPid)
            {
                _logger.LogDebug(", hw and sw agree");
                resultPid = hwPid;
            }
            else
            {
                _logger.LogDebug(", hw and sw disagree");
                resultPid = LicenseProductId.DBG;
            }
            
            _logger.LogDebug(string.Format(", resultPid: {0}.", (byte)resultPid));
            return resultPid;
        }
    }

    class SwProductId : IProductIdProvider
    {
        private ISensitiveDataLogger _logger;

        public SwProductId(ISensitiveDataLogger logger)
        {
            _logger = logger;
        }

        public SwProductId() : this(SensitiveDataLogger.Create())
        {

        }

        /// <summary>
        /// Determine the license product id based on a pid
        /// </summary>
        /// <returns>LICENSE_PRODUCT_ID_UFED or LICENSE_PRODUCT_ID_UFED_MOBILE</returns>
        public LicenseProductId ProductId
        {
            get { return GetProductIdFromSettingsFile(); }
        }

        /// <summary>
        /// Return the pid from the settings file
        /// </summary>
        /// <returns>if ApplicationType is Mobile return LICENSE_PRODUCT_ID_UFED_MOBILE otherwise return LICENSE_PRODUCT_ID_UFED</returns>
        private LicenseProductId GetProductIdFromSettingsFile()
        {
            var resultProductId = (Settings.Default.ApplicationType == ApplicationType.Mobile)
                ? LicenseProductId.UfedMobile
                : LicenseProductId.UfedAdvanced;

            return resultProductId;
        }
    }
}
