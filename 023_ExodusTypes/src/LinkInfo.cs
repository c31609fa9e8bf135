/*
 * Describes one way a phone is attached to the workstation: the link type, the cable and
 * adapter-tip details, and the channel library that drives it. Construction checks the type and
 * the library, and copies tip details from a TipInfo when one is given. Implementator chooses the
 * library, using a static Bluetooth stack setting that all instances share. ToString and
 * SerialandUSBString turn the fields into display text, following the global cable/tip mapping
 * mode. Equality and hashing use only the link type, cable name and tip name.
 */
using System;
using System.Diagnostics;
using Exodus.Types;

namespace Exodus.Types
{
    public struct LinkInfo : IIdable
    {
        /// <summary>
        /// Sentinel built through the private constructor, so every text field and the library name
        /// are null.
        /// </summary>
        public static readonly LinkInfo None = new LinkInfo(LinkType.None);

        public readonly LinkType LinkType;

        private string _CableName;
        private string _TipName;
        private string _TipColor;
        private string _TipCable;
        private string _CableText;

        public string CableName
        {
            get
            {
                return _CableName;
            }
            set
            {
                _CableName = value;
            }
        }
        public string TipName
        {
            get
            {
                return _TipName;
            }
            set
            {
                _TipName = value;
            }
        }
        public string TipColor
        {
            get
            {
                return _TipColor;
            }
            set
            {
                _TipColor = value;
            }
        }
        public string TipCable
        {
            get
            {
                return _TipCable;
            }
            set
            {
                _TipCable = value;
            }
        }
        public string CableText
        {
            get
            {
                return _CableText;
            }
            set
            {
                _CableText = value;
            }
        }

        public string TipString
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Static, so one setting applies to every LinkInfo; it must be set before any
        /// Implementator read.
        /// </summary>
        public static BluetoothStackImplementation? BluetoothStack
        {
            private get;
            set;
        }

        /// <summary>
        /// Throws when BluetoothStack is unset, even for non-Bluetooth links. Bluetooth links get a
        /// library chosen by the stack. Every other type returns the library given at construction,
        /// which is null for None.
        /// </summary>
        public string Implementator
        {
            get
            {
                if (BluetoothStack == null)
                {
                    throw new ApplicationException("BluetoothStackImplementation must be set.");
                }
                switch (LinkType)
                {
                    case LinkType.Bluetooth:
                        switch (BluetoothStack.Value)
                        {
                            case BluetoothStackImplementation.Microsoft:
                                return "BTChannel.dll";
                            case BluetoothStackImplementation.Widcomm:
                                return "BTWChannel.dll";
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    default:
                        return _linkImpl;
                }
            }
        }

        readonly string _linkImpl;

        private LinkInfo(LinkType type)
            : this()
        {
            LinkType = type;
            _linkImpl = null;
            CableName = null;
            TipName = null;
            TipColor = null;
            TipCable = null;
            CableText = null;
        }

        /// <summary>
        /// The type must not be None and impl must be non-empty. A null tipInfo leaves TipName,
        /// TipCable and TipColor null, so the display text later falls back to cable-only wording.
        /// </summary>
        public LinkInfo(LinkType type, string impl, string cableName, string cableText, TipInfo tipInfo)
            : this()
        {
            if (type == LinkType.None)
            {
                throw new ArgumentException("Link must have valid type.", "type");
            }
            if (string.IsNullOrEmpty(impl))
            {
                throw new ArgumentException( "Link must have valid implementation.", "impl");
            }

            LinkType = type;
            _linkImpl = impl;
            CableName = cableName;
            CableText = cableText;

            if (tipInfo != null)
            {
                TipName = tipInfo.Name;
                TipCable = tipInfo.NewCable.ToString();
                TipColor = tipInfo.Color.ToString();
            }            
        }

        #region Operators

        /// <summary>
        /// TipColor, TipCable, CableText and the library name are not compared. Two USB links with
        /// the same cable and tip name but different tip colours are therefore equal.
        /// </summary>
        public static bool operator ==(LinkInfo i1, LinkInfo i2)
        {
            return i1.LinkType == i2.LinkType && i1.CableName == i2.CableName && i1.TipName == i2.TipName;
        }

        public static bool operator !=(LinkInfo i1, LinkInfo i2)
        {
            return !(i1 == i2);
        }

        #endregion

        /// <summary>
        /// Serial and USB text depends on the cable/tip mapping mode. Other types fall back to the
        /// cable name; for example, a Bluetooth link with CableName "X" gives "Bluetooth (X)", and
        /// "Bluetooth" when the name is empty.
        /// </summary>
        public override string ToString()
        {
            switch (LinkType)
            {
                case LinkType.Serial:
                    return SerialandUSBString(LinkType);
      
                case LinkType.USB:
                    return SerialandUSBString(LinkType);
                  
                case LinkType.SimReader:
                    if(string.IsNullOrEmpty(CableName))
                    {
                        return Strings.LinkInfo_SimReader;
                    }
                    return CableName;
                case LinkType.Unknown:
                    return string.Format("Unknown connection type");
                case LinkType.None:
                    return string.Format("Invalid connection type");
                default:
                    if (string.IsNullOrEmpty(CableName))
                    {
                        return LinkType.FirstName();
                    }

                    return string.Format("{0} ({1})", LinkType.FirstName(), CableName);
            }
        }

        /// <summary>
        /// The mode comes from the global CableNameMapping setting and is overridden locally only
        /// when no tip name is known. A missing cable name gives the serial or USB "unknown" text
        /// whatever the mode is.
        /// </summary>
        public string SerialandUSBString(LinkType link)
        {
            var tipMappingMode = CableNameMapping.CableTipMappingMode;

            if (string.IsNullOrEmpty(CableName))
            {
                if (link == LinkType.Serial)
                {
                    return  Strings.LinkInfo_SerialCable_Unknown;
                }
                return  Strings.LinkInfo_UsbCable_Unknown;
            }

            if (string.IsNullOrEmpty(TipName))
            {
                tipMappingMode = CableTipMappingOption.CableOnly;
            }

            if (tipMappingMode == CableTipMappingOption.CableOnly)
            {
                // Generic cable names are matched without regard to case and returned as they are,
                // so "USB Cable" is shown unchanged rather than wrapped in the cable format
                // string.
                if (CableName.ToLower() == "usb cable" || CableName.ToLower() == "serial cable")
                {
                    return CableName;
                }
            }

            switch (tipMappingMode)
            {
                case CableTipMappingOption.CableOnly:
                  if (link == LinkType.Serial)
                        return string.Format(Strings.LinkInfo_SerialCable, CableName);
                    return string.Format(Strings.LinkInfo_UsbCable, CableName);
                // The format receives the tip cable, colour, tip name and cable name in that
                // order, so the resource strings must use placeholders 0 to 3 to match.
                case CableTipMappingOption.CableAndTip:
                    if (link == LinkType.Serial)
                        return string.Format(Strings.LinkInfo_SerialNewCableOrTip, TipCable, TipColor, TipName, CableName);
                    return string.Format(Strings.LinkInfo_UsbNewCableOrTip, TipCable, TipColor, TipName, CableName);
                // This text is the same for serial and USB and leaves out the cable name.
                case CableTipMappingOption.TipOnly:
                    return string.Format(Strings.LinkInfo_NewTip, TipCable, TipColor, TipName);
                // A mode value not handled above raises a debug assertion and then returns a
                // placeholder text instead of throwing.
                default:
                    Trace.Fail("Add more CableTipMappingOption cases here");
                    return "--NotFound--";


            }

        }
    
        public override bool Equals(object obj)
        {
            if (!(obj is LinkInfo))
            {
                return false;
            }
            
            var linkInfo = (LinkInfo) obj;
            return this == linkInfo;
        }

        /// <summary>
        /// Built from the same three fields that == compares, with null names counted as 0, so
        /// equal values always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (CableName == null ? 0 : CableName.GetHashCode()) ^ LinkType.GetHashCode() ^ (TipName == null ? 0 : TipName.GetHashCode());
        }

        /// <summary>
        /// The ID is the enum value alone, so every link of the same type, whatever its cable or
        /// tip, has the same ID and key.
        /// </summary>
        public int GetIntID()
        {
            return ((int)LinkType);
        }

        public int GetIntKey()
        {
            return GetIntID();
        }
    }
}
