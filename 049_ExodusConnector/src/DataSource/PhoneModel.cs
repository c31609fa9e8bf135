/*
 * A phone model as one "[Model <n>]" section of Products.txt describes it, chosen for a side and a
 * transfer type. Everything the model can do is read from its key/values by PhoneModelBase.
 */
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;

namespace Exodus.Connector
{
    internal class PhoneModel : PhoneModelBase
    {
        private const EMemoryContentMask MultimediaMask =
            EMemoryContentMask.ePicturesMask | EMemoryContentMask.eRingtonesMask | EMemoryContentMask.eAudioMask | EMemoryContentMask.eVideoMask;

        private readonly IDictionary<string, string> _values;
        private readonly Side _side;

        public PhoneModel(IPhoneFamily family, int index, IPhoneModelsContainer container, bool isDefaultPhone,
                          IDictionary<string, string> values, Side side, TransferType transferType)
            : base(family, index, container, isDefaultPhone)
        {
            _values = values;
            _side = side;
            SelectedTransferType = transferType;
            SelectedLink = DefaultLink.LinkType;
        }

        public override AppUploadSupportType AppUploadSupport
        {
            get { return (AppUploadSupportType)(GetInt("AppUpload") ?? 0); }
        }

        public override bool MemoryDumpSupported { get { return MemoryDumpImplInfo.Count > 0; } }
        public override bool FileDumpSupported { get { return FileDumpImplInfo.Count > 0; } }
        public override bool ExtractPasswordsSupported { get { return ExtractPasswordsImplInfo.Count > 0; } }

        public override LinkType SelectedLink { get; set; }
        public override Side PhoneSide { get { return _side; } }
        public override TransferType SelectedTransferType { get; set; }

        public override string GetString(string name)
        {
            string value;
            return _values.TryGetValue(name, out value) ? value : null;
        }

        public override int? GetInt(string name)
        {
            int value;
            return int.TryParse(GetString(name), out value) ? value : (int?)null;
        }

        public override string[] GetStrings(string parameterName)
        {
            string value = GetString(parameterName);
            return value == null ? new string[0] : value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        // Products.txt holds no device-interface GUIDs for a model.
        public override GuidData[] GetGuidInfo()
        {
            return null;
        }

        public override bool NoOneContentTypeSupported(Side side)
        {
            return GetContentMaskForSide(side) == EMemoryContentMask.eNone;
        }

        public override bool IsMultimediaSupported(Side side)
        {
            return (GetContentMaskForSide(side) & MultimediaMask) != 0;
        }

        // The model's hardware type is what Products.txt says; nothing to refresh from a phone.
        public override void UpdateHardwareType()
        {
        }

        protected override EMemoryContentMask GetDisabledContentMask()
        {
            return DataSource.GetDisabledContentMask();
        }

        public override void Dispose()
        {
            if (_image != null)
                _image.Dispose();
            _image = null;
        }
    }
}
