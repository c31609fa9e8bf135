/*
 * Holds the settings for starting an LTE test call as one sub-block: duplex mode, band, downlink
 * channel, downlink power, and the security switches and keys used during attach. Each value lives
 * in a private field behind a public property, and that property's PropertyOrder and Description
 * attributes set how the grid lists and explains it. The SubBlockType override always returns
 * LteCallInitRequest, so every instance carries the same type tag. Only the OPC and SecretKey
 * setters check their input; every other setter stores whatever it is given.
 */
namespace Nokia.NtaBlockLibrary {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;
    
    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LteCallInitRequest : SubBlock, System.Runtime.Serialization.ISerializable {
        
        /// <summary>
        /// Order 0 places the block's type tag ahead of all editable settings, and the getter
        /// returns a constant, so the tag never differs between instances.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get {
                return NtaBlockLibrary.SubBlockType.LteCallInitRequest;
            }
        }
        
        [NonSerialized()]
        private LteProtocol protocol;
        
        private LteBand rfBand;
        
        private string downLinkChannel;
        
        private short rxDownlinkLevel;
        
        /// <summary>
        /// Authentication and both security switches start as Enable, which is the value a block
        /// built with the parameterless constructor keeps until edited.
        /// </summary>
        private EnableMode authentication = EnableMode.Enable;
        
        private EnableMode nas_Security = EnableMode.Enable;
        
        private EnableMode as_Security = EnableMode.Enable;
        
        /// <summary>
        /// Milenage has no initializer, so it starts at EnableMode's zero value.
        /// </summary>
        private EnableMode milenage;
        
        /// <summary>
        /// Both key fields start as 34-character strings in the same "0x" form the setters demand,
        /// so a new block already satisfies that check.
        /// </summary>
        private string opc = "0x00000000000000000000000000000000";
        
        private string secretKey = "0x000102030405060708090A0B0C0D0E0F";
        
        
        /// <summary>
        /// Leaves every field at its initializer or type default.
        /// </summary>
        public LteCallInitRequest() {
        }

        private LteCallInitRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.protocol = (LteProtocol)info.GetValue("protocol", typeof(LteProtocol));
            this.rfBand = (LteBand)info.GetValue("rfBand", typeof(LteBand));
            this.downLinkChannel = info.GetString("downLinkChannel");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.authentication = (EnableMode)info.GetValue("authentication", typeof(EnableMode));
            this.nas_Security = (EnableMode)info.GetValue("nas_Security", typeof(EnableMode));
            this.as_Security = (EnableMode)info.GetValue("as_Security", typeof(EnableMode));
            this.milenage = (EnableMode)info.GetValue("milenage", typeof(EnableMode));
            this.opc = info.GetString("opc");
            this.secretKey = info.GetString("secretKey");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("protocol", this.protocol);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("downLinkChannel", this.downLinkChannel);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("authentication", this.authentication);
            info.AddValue("nas_Security", this.nas_Security);
            info.AddValue("as_Security", this.as_Security);
            info.AddValue("milenage", this.milenage);
            info.AddValue("opc", this.opc);
            info.AddValue("secretKey", this.secretKey);
        }
        
        /// <summary>
        /// Most arguments pass through the property setters, but opc and secretKey are written
        /// straight to their fields, so the 34-character "0x" check in OPC and SecretKey does not
        /// run on them here.
        /// </summary>
        public LteCallInitRequest(LteProtocol protocol, LteBand lteBand, string downLinkChannel, short rxDownlinkLevel, EnableMode authentication, EnableMode nas_Security, EnableMode as_Security, EnableMode milenage, string opc, string secretKey) {
            this.Protocol = protocol;
            this.RFBand = lteBand;
            this.DownLinkChannel = downLinkChannel;
            this.RXDownlinkLevel = rxDownlinkLevel;
            this.Authentication = authentication;
            this.NAS_Security = nas_Security;
            this.AS_Security = as_Security;
            this.Milenage = milenage;
            this.opc = opc;
            this.secretKey = secretKey;
            
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [System.ComponentModel.Description("0=FDD, 1=TDD")]
        public LteProtocol Protocol {
            get {
                return this.protocol;
            }
            set {
                this.protocol = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [System.ComponentModel.Description("LTE Band")]
        public LteBand RFBand {
            get {
                return this.rfBand;
            }
            set {
                this.rfBand = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(3)]
        [System.ComponentModel.Description("3gpp E-UTRA")]
        public string DownLinkChannel {
            get {
                return this.downLinkChannel;
            }
            set {
                this.downLinkChannel = value;
            }
        }
        
        /// <summary>
        /// The short is a Q8 fixed-point dBm value: the stored number divided by 256 gives dBm, so
        /// 256 means 1 dBm and -80 dBm is stored as -20480; the setter itself accepts any short.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(4)]
        [System.ComponentModel.Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        [System.ComponentModel.TypeConverter(typeof(NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        public short RXDownlinkLevel {
            get {
                return this.rxDownlinkLevel;
            }
            set {
                this.rxDownlinkLevel = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(5)]
        [System.ComponentModel.Description("Enables or disables authentication, to be performed during the attach procedure. Authentication requires a test USIM.\r\n0=disabled, 1=enabled, default = 1")]
        public EnableMode Authentication {
            get {
                return this.authentication;
            }
            set {
                this.authentication = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(6)]
        [System.ComponentModel.Description("Enables or disables Non-Access Stratum (NAS) security. \r\nWith enabled NAS security the UE performs integrity protection of NAS signaling. This setting is only relevant if authentication is enabled.\r\n0=disabled, 1=enabled, default = 1")]
        public EnableMode NAS_Security {
            get {
                return this.nas_Security;
            }
            set {
                this.nas_Security = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(7)]
        [System.ComponentModel.Description("Enables or disables Access Stratum (AS) security. \r\nWith enabled AS security the UE performs integrity protection of RRC signaling.\r\nThis setting is only relevant if authentication is enabled. 0=disabled, 1=enabled, default = 1")]
        public EnableMode AS_Security {
            get {
                return this.as_Security;
            }
            set {
                this.as_Security = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(8)]
        [System.ComponentModel.Description("Enable this parameter to use a USIM with MILENAGE algorithm set.\r\n0=disabled, 1=enabled, default = 0")]
        public EnableMode Milenage {
            get {
                return this.milenage;
            }
            set {
                this.milenage = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(9)]
        [System.ComponentModel.Description("The key OPc is used for authentication and integrity check procedures with the enabled MILENAGE algorithm.\r\nThe value is entered as 32-digit hexadecimal number. Default = 0x00")]
        public string OPC {
            get {
                return this.opc;
            }
            // Length 34 is the two-character "0x" prefix plus 32 characters, and only length and
            // prefix are tested. The prefix comparison is case-sensitive, so "0X" fails, and a
            // null value fails on value.Length with a NullReferenceException before the
            // NotSupportedException is reached.
            set {
                // Check that the leading 0x and new value forms a 32-nibble hexadecimal number.
                if (value.Length != 34 || value.Substring(0, 2) != "0x") {
                    // Throwing skips the assignment below, so the previous opc stays in place.
                    throw new NotSupportedException("Please define the Secretkey in 32-digit Hexadecimal number. Also make sure the first two character are 0x.");
                }
                this.opc = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(10)]
        [System.ComponentModel.Description("The secret key is used for the authentication procedure (including a possible integrity check). \r\nThe value is entered as 32-digit hexadecimal number and is relevant for all SIM card types. The secret key is ignored if authentication is switched off.\r\ndefault key = 0x000102030405060708090A0B0C0D0E0F")]
        public string SecretKey {
            get {
                return this.secretKey;
            }
            // Same rule as OPC: "0x" followed by exactly 32 characters is stored, while "0x1234"
            // has length 6 and is rejected, leaving secretKey unchanged.
            set {
                // Check that the leading 0x and new value forms a 32-nibble hexadecimal number.
                if (value.Length != 34 || value.Substring(0, 2) != "0x") {
                    throw new NotSupportedException("Please define the Secretkey in 32-digit Hexadecimal number. Also make sure the first two character are 0x.");
                }
                this.secretKey = value;
            }
        }
    }
}
