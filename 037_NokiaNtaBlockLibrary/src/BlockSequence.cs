/*
 * Holds an ordered, named list of block items, each wrapping one sub block and its instrument
 * extensions. Sequences go to XML files through XmlSerializer and are copied by an XML round trip.
 * Before a sequence runs, SetChannels walks every item and rewrites symbolic GSM and TD-SCDMA
 * channel names into channel numbers, using a table keyed by band and name. Response sub blocks
 * and blocks without channels pass through untouched. BlockResponse reuses the same list shape and
 * adds a status value.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    public class BlockSequence : ICloneable
    {
        private int id;
        private String name;
        /// <summary>
        /// The list starts empty rather than null, so Items can be enumerated on a new sequence;
        /// the Items setter can still replace it with null.
        /// </summary>
        private List<BlockItem> items = new List<BlockItem>();

        public BlockSequence() { }

        [System.Xml.Serialization.XmlAttribute()]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<BlockItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Uses FileMode.Create, so an existing file of that name is truncated and replaced.
        /// Serializing with GetType() means a BlockResponse is written with its Status too.
        /// </summary>
        public void Save(String fileName)
        {
            // If the file exists overwrite it.
            // If the file already exists, it is completely overwritten
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(GetType());

                xmlSerializer.Serialize(fs, this);
                fs.Close();
            }
        }

        /// <returns>Object containing a copy of this class.</returns>
        public object Clone()
        {
            // Deep copy by serializing to an in-memory string and deserializing it again. Only
            // what XmlSerializer writes survives, meaning public read/write members. Get-only
            // members such as BlockItem.Response are not copied, and the new Items list holds new
            // item objects.
            StringBuilder builder = new System.Text.StringBuilder();
            StringWriter sw = new StringWriter(builder);

            // Prepare serializer
            XmlSerializer xmlSerializer = new XmlSerializer(GetType());

            // Serialize
            xmlSerializer.Serialize(sw, this);
            sw.Close();

            // Clone
            System.IO.StringReader reader = new System.IO.StringReader(builder.ToString());
            object instance = xmlSerializer.Deserialize(reader); 
            reader.Close();
            return instance;
        }

        /// <summary>
        /// The table is cast to a Dictionary&lt;String, int&gt; and passed to the overload below,
        /// so both paths share one lookup.
        /// </summary>
        public void SetChannels(ChannelLookupTable channelLochupTable)
        {
            SetChannels((Dictionary<String, int>)channelLochupTable);
        }

        /// <summary>
        /// Rewrites channel names to numbers in place, item by item, in list order. Each item's
        /// SubBlock must be non-null. Each case expects the runtime class that matches the
        /// SubBlockType it reports, because the "as" casts give null for any other class. A key
        /// missing from the table makes the dictionary indexer throw, and items already rewritten
        /// stay changed.
        /// </summary>
        public void SetChannels(Dictionary<String, int> channelLookupTable)
        {
            foreach (BlockItem item in Items)
            {
                switch (item.SubBlock.SubBlockType)
                {
                    // Matches in Library and Web page.
                    #region GSM
                    case SubBlockType.GsmRXAfcCalibRequest:
                        // Single-point AFC calibration blocks hold one Point, so they use the
                        // overload that rewrites just that point.
                        GsmRXAfcCalibRequest grarc = item.SubBlock as GsmRXAfcCalibRequest;
                        SetChannel(channelLookupTable, grarc);
                        break;
                    case SubBlockType.GsmRXGainCalibRequest:
                    case SubBlockType.GsmRXFreqCompCalibRequest:
                    case SubBlockType.GsmRXSnrRequest:
                    case SubBlockType.GsmRXSyncRequest:
                        // These types are handled as lists of points, and every point in the list
                        // is checked on its own.
                        GsmSubBlockPoints gsbpc = item.SubBlock as GsmSubBlockPoints;
                        SetChannel(channelLookupTable, gsbpc);
                        break;
                    case SubBlockType.GsmRXAlignRequest:
                    case SubBlockType.GsmRXIqRequest:
                    case SubBlockType.GsmRXRssiRequest:
                    case SubBlockType.GsmRXWaitRequest:
                    case SubBlockType.GsmTXAlignRequest:
                    case SubBlockType.GsmTXDacRequest:
                    case SubBlockType.GsmTXPclRequest:
                        // These blocks carry the band and channel directly on the sub block rather
                        // than on points.
                        GsmSubBlock gsbc = item.SubBlock as GsmSubBlock;
                        SetChannel(channelLookupTable, gsbc);
                        break;
                    // Not Implemented, no return data
                    case SubBlockType.GsmRXAfcCalibResponse:
                    case SubBlockType.GsmRXAlignResponse:
                    case SubBlockType.GsmRXFreqCompCalibResponse:
                    case SubBlockType.GsmRXGainCalibResponse:
                    case SubBlockType.GsmRXIqResponse:
                    case SubBlockType.GsmRXRssiResponse:
                    case SubBlockType.GsmRXSnrResponse:
                    case SubBlockType.GsmRXWaitResponse:
                    case SubBlockType.GsmRXSyncResponse:
                    case SubBlockType.GsmTXAlignResponse:
                    case SubBlockType.GsmTXDacResponse:
                        break;
                    #endregion GSM

                    #region WCDMA
                    // None, WCDMA doesn't have any channel dependent blocks to change.
                    #endregion WCDMA

                    #region TDSCDMA
                    case SubBlockType.TdScdmaRXAfcCalibRequest:
                        TdScdmaRXAfcCalibRequest trarc = item.SubBlock as TdScdmaRXAfcCalibRequest;
                        SetChannel(channelLookupTable, trarc);
                        break;
                    case SubBlockType.TdScdmaRXGainCalibRequest:
                    case SubBlockType.TdScdmaRXFreqCompCalibRequest:
                    case SubBlockType.TdScdmaRXSnrRequest:
                    case SubBlockType.TdScdmaRXSyncRequest:
                        TdScdmaSubBlockPoints trsbpc = item.SubBlock as TdScdmaSubBlockPoints;
                        SetChannel(channelLookupTable, trsbpc);
                        break;
                    case SubBlockType.TdScdmaRXIqRequest:
                    case SubBlockType.TdScdmaRXRssiRequest:
                    case SubBlockType.TdScdmaRXWaitRequest:
                    case SubBlockType.TdScdmaTXDacRequest:
                    case SubBlockType.TdScdmaTXDbmRequest:
                        TdScdmaSubBlock tsbc = item.SubBlock as TdScdmaSubBlock;
                        SetChannel(channelLookupTable, tsbc);
                        break;
                    // Not Implemented, no return data
                    case SubBlockType.TdScdmaRXAfcCalibResponse:
                    case SubBlockType.TdScdmaRXGainCalibResponse:
                    case SubBlockType.TdScdmaRXFreqCompCalibResponse:
                    case SubBlockType.TdScdmaRXIqResponse:
                    case SubBlockType.TdScdmaRXRssiResponse:
                    case SubBlockType.TdScdmaRXSyncResponse:
                    case SubBlockType.TdScdmaRXWaitResponse:
                    case SubBlockType.TdScdmaTXDacResponse:
                    case SubBlockType.TdScdmaTXDbmResponse:
                    case SubBlockType.TdScdmaRXSnrResponse:
                        break;
                    #endregion TDSCDMA

                    // Does not match in Libary and Web page.
                    #region RF
                    case SubBlockType.RfStopRequest:
                    case SubBlockType.RfCalibrationValuesStoreRequest:
                    case SubBlockType.RfCalibrationValuesLoadRequest:
                    case SubBlockType.RfCalibrationValuesLoadResponse:
                    case SubBlockType.RfIcReadRequest:
                    case SubBlockType.RfIcReadResponse:
                    case SubBlockType.RfIcWriteRequest:
                        break;
                    #endregion RF

                    #region FMRADIO
                    case SubBlockType.FMRadioRXAudioMeasureRequest:
                    case SubBlockType.FMRadioRXAudioMeasureResponse:
                    case SubBlockType.FMRadioRXAudioLoopRequest:
                    case SubBlockType.FMRadioRXAudioLoopResponse:
                    case SubBlockType.FMRadioRXRFTriggerRequest:
                    case SubBlockType.FMRadioRXRFTriggerResponse:
                    case SubBlockType.FMRadioRXRssiRequest:
                    case SubBlockType.FMRadioRXRssiResponse:
                    case SubBlockType.FMRadioTXDacRequest:
                    case SubBlockType.FMRadioTXDacResponse:
                        break;
                    #endregion FMRADIO

                    #region WLAN
                    case SubBlockType.WlanRXRssiRequest:
                    case SubBlockType.WlanRXRssiResponse:
                    case SubBlockType.WlanRXTriggerRequest:
                        break;
                    #endregion WLAN

                    #region AudioSignal
                    // Block itself has no channel information.
                    case SubBlockType.AudioSignalGenerateRequest:
                    case SubBlockType.AudioSignalGenerateResponse:
                    case SubBlockType.AudioSignalMeasureRequest:
                    case SubBlockType.AudioSignalMeasureResponse:
                    case SubBlockType.AudioSignalLoopRequest:
                    case SubBlockType.AudioSignalExternalLoopRequest:
                    case SubBlockType.AudioRXTriggerRequest:
                    #endregion AudioSignal

                    #region EM ADC
                    case SubBlockType.EmAdcRawMeasureRequest:
                    case SubBlockType.EmAdcRawMeasureResponse:
                    case SubBlockType.EmAdcTriggerRequest:
                        break;
                    #endregion EM ADC

                    // Any type not listed, including every WCDMA block, is left unchanged.
                    default:
                        break;
                }
            }

        }
    
        /// <summary>
        /// A channel that already parses as Int16 is taken as numeric and left alone. Otherwise the
        /// key is the band's ToString() text, an underscore, then the channel text. For example, a
        /// band named B with channel "Mid" looks up "B_Mid"; if the table maps that to 62, Channel
        /// becomes "62". Text outside the Int16 range, such as "40000", is not numeric by this test
        /// and goes to the lookup.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, GsmRXAfcCalibRequest sub)
        {
            short value;
            if (Int16.TryParse(sub.Point.Channel, out value))
                return;

            String key = sub.Point.RFBand.ToString() + '_' + sub.Point.Channel;
            sub.Point.Channel = channelLookupTable[key].ToString();
        }

        /// <summary>
        /// Applies the rule above to each point separately. In a list mixing "12" and "Low", only
        /// "Low" is looked up.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, GsmSubBlockPoints sub)
        {
            short value;
            for (int i = 0; i < sub.Points.Count; i++)
            {
                if (Int16.TryParse(sub.Points[i].Channel, out value))
                    continue;

                String key = sub.Points[i].RFBand.ToString() + '_' + sub.Points[i].Channel;
                sub.Points[i].Channel = channelLookupTable[key].ToString();
            }
        }

        /// <summary>
        /// Same numeric check and band-underscore-channel key as the point versions, applied to the
        /// sub block's own Channel.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, GsmSubBlock sub)
        {
            short value;
            if (Int16.TryParse(sub.Channel, out value))
                return;

            String key = sub.RFBand.ToString() + '_' + sub.Channel;
            sub.Channel = channelLookupTable[key].ToString();
        }



        /// <summary>
        /// TD-SCDMA copy of the GSM single-point rewrite, with the same key shape and the same
        /// Int16 test.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, TdScdmaRXAfcCalibRequest sub)
        {
            short value;
            if (Int16.TryParse(sub.Point.Channel, out value))
                return;

            String key = sub.Point.RFBand.ToString() + '_' + sub.Point.Channel;
            sub.Point.Channel = channelLookupTable[key].ToString();
        }

        /// <summary>
        /// TD-SCDMA copy of the per-point loop. A lookup failure partway through leaves the earlier
        /// points already rewritten.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, TdScdmaSubBlockPoints sub)
        {
            short value;
            for (int i = 0; i < sub.Points.Count; i++)
            {
                if (Int16.TryParse(sub.Points[i].Channel, out value))
                    continue;

                String key = sub.Points[i].RFBand.ToString() + '_' + sub.Points[i].Channel;
                sub.Points[i].Channel = channelLookupTable[key].ToString();
            }
        }

        /// <summary>
        /// TD-SCDMA copy of the whole-block rewrite.
        /// </summary>
        private static void SetChannel(Dictionary<String, int> channelLookupTable, TdScdmaSubBlock sub)
        {
            short value;
            if (Int16.TryParse(sub.Channel, out value))
                return;

            String key = sub.RFBand.ToString() + '_' + sub.Channel;
            sub.Channel = channelLookupTable[key].ToString();
        }
   
    }

    /// <summary>
    /// Pairs one sub block with a display name, its instrument extensions and a repeat count. These
    /// are the units that BlockSequence lists and serializes.
    /// </summary>
    public class BlockItem
    {
        SubBlock subBlock;
        string name;
        List<NtaBlockLibrary.InstrumentSubBlocks.InstrumentExtension>
            instrumentationParts = new List<NtaBlockLibrary.InstrumentSubBlocks.InstrumentExtension>();
        /// <summary>
        /// Starts at 1, which matches the DefaultValue(1) below, so XmlSerializer leaves the
        /// attribute out for a block that runs once.
        /// </summary>
        int noOfSubBlockOccurence = 1;

        /// <summary>
        /// Every shorter constructor chains to the full one, so a bare BlockItem has Name "", a
        /// null SubBlock and an empty extension list.
        /// </summary>
        public BlockItem() : this("")
        {
        }

        public BlockItem(string name) : this(name, null) { }

        public BlockItem(string name, SubBlock subBlock ) : this(name, subBlock, null) { }

        public BlockItem(string name, SubBlock subBlock, List<NtaBlockLibrary.InstrumentSubBlocks.InstrumentExtension> instrumentParts)
        {
            Name = name;
            SubBlock = subBlock;
            // Passing null keeps the empty list from the field initializer, so
            // InstrumentationParts is non-null unless later set to null.
            if (instrumentParts != null)
                instrumentationParts = instrumentParts;
        }

        /// <summary>
        /// With DefaultValue(""), an empty name is left out of the XML, and an absent attribute
        /// reads back as null rather than "".
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        [DefaultValue("")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public SubBlock SubBlock
        {
            get { return subBlock; }
            set { subBlock = value; }
        }

        public List<NtaBlockLibrary.InstrumentSubBlocks.InstrumentExtension> InstrumentationParts
        {
            get { return instrumentationParts; }
            set { instrumentationParts = value; }
        }

        /// <summary>
        /// Returns null, since items does never contain Response items.
        /// </summary>
        public BlockResponse Response
        {
            // Get-only, so XmlSerializer neither writes nor reads it, and a Clone round trip does
            // not touch it.
            get { return null; }
        }

        [System.Xml.Serialization.XmlAttribute()]
        [DefaultValue(1)]
        public int NoOfSubBlockOccurence
        {
            get { return noOfSubBlockOccurence; }
            set { noOfSubBlockOccurence = value; }
        }
        #region Object
        ///<summary>
        /// Formatted output.
        /// </summary>
        /// <returns>Object in string format.</returns>
        public override string ToString()
        {
            if (this == null)
                return base.ToString();
            else
                return this.Name;
        }
        #endregion Object
    }

    /// <summary>
    /// Has the same Items list and XML shape as a sequence, plus a Status value. Save and Clone use
    /// GetType(), so the Status is kept in both.
    /// </summary>
    public class BlockResponse : BlockSequence
    {
        public BlockResponse() { }

        public int Status { get; set; }
    }
}
