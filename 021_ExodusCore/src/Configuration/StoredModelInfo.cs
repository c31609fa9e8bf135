using System.Xml.Serialization;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
    /// <summary>
    /// A phone model kept in the recently used and custom lists: its family name and its AutoPk,
    /// which find the model again in the product database.
    /// </summary>
    public class StoredModelInfo
    {
        [XmlAttribute]
        public string familyName;

        [XmlAttribute]
        public int autoPk;

        public StoredModelInfo()
        {
        }

        public StoredModelInfo(IPhoneModel phoneModel)
        {
            familyName = phoneModel.Family.Name;
            autoPk = phoneModel.AutoPk;
        }

        /// <summary>False for an entry read from a file that names no family.</summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(familyName); }
        }

        public bool RefersTo(IPhoneModel phoneModel)
        {
            return phoneModel != null && phoneModel.AutoPk == autoPk && phoneModel.Family != null && phoneModel.Family.Name == familyName;
        }
    }
}
