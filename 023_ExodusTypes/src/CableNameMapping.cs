/*
 * Loads a cable-to-tip table from an XML file once, on the first lookup, and answers which tip and
 * color belong to a cable. CreateCableMapping reads two tables from the file and joins each cable
 * row to its tip row by TipName. It files the resulting TipInfo under a key made of a column name
 * plus the cable name. The CableMapping getter caches that dictionary in a static field. Map
 * builds the same kind of key from the link type, locks the dictionary and looks the key up,
 * retrying under the FTDI prefix on a miss.
 */
namespace Exodus.Types
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Collections;

    /// <summary>
    /// Provides a mapping from cable name to cable color.
    /// </summary>
    public static class CableNameMapping
    {
        /// <summary>
        /// The path is relative, so File.Exists and ReadXml resolve it against the process's
        /// current directory.
        /// </summary>
        private const string MAPPING_FILENAME = @"database\CableToTipMap.xml";
        private const string CABLE_TABLE_NAME = "CableToTipMapping";
        private const string TIP_TABLE_NAME = "TipColorMapping";
        /// <summary>
        /// Stays null until the first lookup. A load that throws leaves it null, so the next lookup
        /// tries again.
        /// </summary>
        private static Dictionary<string, TipInfo> _dickCache;

        /// <summary>
        /// When this is set to Empty, Map returns null before the file is ever read.
        /// </summary>
        public static CableTipMappingOption CableTipMappingMode;

        /// <summary>
        /// loads the cable to tip mapping from XML file.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Correctness first")]
        private static Dictionary<string, TipInfo> CreateCableMapping()
        {
            Dictionary<string, TipInfo> temp = new Dictionary<string, TipInfo>();
            temp = new Dictionary<string, TipInfo>();
            string path = MAPPING_FILENAME;
            // A missing file yields an empty dictionary, and that dictionary is cached, so every
            // later lookup returns null and the file is not checked again.
            if (!File.Exists(path))
            {
                return temp;
            }

            // The columns are declared before ReadXml so each one is a string column. An element
            // that a row lacks comes back as DBNull, which the as-string casts below turn into
            // null.
            DataSet dataSet = new DataSet("Set");
            dataSet.Tables.Add(CABLE_TABLE_NAME);
            dataSet.Tables.Add(TIP_TABLE_NAME);
            foreach (string columnName in new string[] { "USBName", "TipName", "CableName", "FTDIName" })
            {
                dataSet.Tables[CABLE_TABLE_NAME].Columns.Add(columnName, typeof(string));
            }

            foreach (string columnName in new string[] { "TipName", "TipColor" })
            {
                dataSet.Tables[TIP_TABLE_NAME].Columns.Add(columnName, typeof(string));
            }

            dataSet.ReadXml(path);
            foreach (DataRow dataRow in dataSet.Tables[CABLE_TABLE_NAME].Rows)
            {
                string usbName = dataRow["USBName"] as string;
                string cableName = dataRow["CableName"] as string;
                string tipName = dataRow["TipName"] as string;
                string ftdiName = dataRow["FTDIName"] as string;

                // A row must name at least one of USB, cable or FTDI, because the first non-empty
                // one becomes its dictionary key.
                Trace.Assert(!String.IsNullOrEmpty(usbName) || !String.IsNullOrEmpty(cableName) || !String.IsNullOrEmpty(ftdiName) , "XML mapping file parse error!");

                // Single quotes are doubled to suit the DataTable filter syntax: a tip named A'B
                // gives the filter TipName = 'A''B'. A null tip name becomes an empty string here.
                string exp = string.Format("TipName = '{0}'", (tipName ?? string.Empty).Replace("'", "''"));
                DataRow[] tipColorRows = 
                    dataSet.Tables[TIP_TABLE_NAME].Select(exp);

                // Exactly one tip row is expected. With no matching row, indexing element 0 in the
                // TipInfo construction below throws, and the exception leaves the load.
                Trace.Assert(tipColorRows.Count() == 1, "XML mapping file parse error!" + dataRow.ToString());
                try
                {
                    // A color name that is not an EColor member is caught here and reported
                    // through the assert. The same parse in the TipInfo construction below then
                    // throws.
                    TipInfo.EColor tipColor = (TipInfo.EColor)Enum.Parse(typeof(TipInfo.EColor), (string)tipColorRows[0].ItemArray[1]);
                }
                catch (Exception)
                {
                    Trace.Assert(false, "XML mapping file parse error!");
                }

                Trace.Assert(!String.IsNullOrEmpty(tipName), "XML mapping file error! no tip for cable");
                TipInfo tipInfo = new TipInfo(tipName,(TipInfo.EColor)Enum.Parse(typeof(TipInfo.EColor), tipColorRows[0][1].ToString()));
                //We set the cable type and populate the dictionary according to it.
                if (!string.IsNullOrEmpty(usbName))
                {
                    tipInfo.NewCable = TipInfo.ENewCable.A;
                    temp["USBName" + usbName] = tipInfo;
                }
                else if (!String.IsNullOrEmpty(ftdiName))
                {
                    tipInfo.NewCable = TipInfo.ENewCable.D;
                    temp["FTDIName" + ftdiName] = tipInfo;
                }
                else
                {
                    tipInfo.NewCable = TipInfo.ENewCable.B;
                    temp["CableName" + cableName] = tipInfo;
                }
            }

            return temp;
        }

        private static Dictionary<string, TipInfo> CableMapping
        {
            get
            {
                if (_dickCache == null)
                {
                    _dickCache = CreateCableMapping();
                }

                return _dickCache;
            }
        }

        /// <summary>
        /// Maps a cable into cable color.
        /// </summary>
        /// <param name="linkType">The link type of the cable.</param>
        /// <param name="cableName">The cable for which we want to get the mapping.</param>
        /// <returns>tip info of the cable, or null if the specified cable is not mapped.</returns>
        public static TipInfo Map(LinkType linkType, string cableName)
        {
            if (CableTipMappingMode == CableTipMappingOption.Empty)
            {
                return null;
            }

            // Any link type other than Serial or FTDI looks under the USB prefix.
            string key = "USBName";
            if(linkType == LinkType.Serial)
            {
                key = "CableName";
            }
            if(linkType == LinkType.FTDI)
            {
                key = "FTDIName";
            }

            // Reading CableMapping inside the lock expression triggers the load on first use. The
            // lookups then run under the dictionary's SyncRoot.
            lock (((ICollection)CableMapping).SyncRoot)
            {
                TipInfo tipInfo = null;
                CableMapping.TryGetValue(key + cableName, out tipInfo);

                // A miss under the link type's own prefix retries under FTDIName. So a Serial
                // cable X that is not stored as CableNameX can still match FTDINameX. If both
                // lookups miss, the result is null.
                if(tipInfo == null)
                {
                    key = "FTDIName";
                    CableMapping.TryGetValue(key + cableName, out tipInfo);
                }

                return tipInfo;
            }
        }
    }
}
