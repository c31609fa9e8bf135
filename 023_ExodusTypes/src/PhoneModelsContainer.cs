/*
 * The models of one family that share a name; the one asked for is the default.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Exodus.Types
{
    public class PhoneModelsContainer : IPhoneModelsContainer
    {
        private readonly string _familyDisplayName;
        private string _altName;
        private Image _image;
        private string _imageSource;

        public PhoneModelsContainer(string familyDisplayName)
        {
            _familyDisplayName = familyDisplayName;
        }

        /// <summary>A container of the same family and name, with no models yet.</summary>
        public PhoneModelsContainer(IPhoneModelsContainer other)
            : this(other.FamilyDisplayName)
        {
            _altName = other.Name;
        }

        public string Name { get { return _altName ?? (DefaultModel == null ? string.Empty : DefaultModel.Name); } }
        public string Name4Sort { get { return DefaultModel == null ? Name : DefaultModel.Name4Sort; } }
        public string FamilyDisplayName { get { return _familyDisplayName; } }

        public IPhoneModel DefaultModel
        {
            get { return PhoneModels.FirstOrDefault(m => m.IsDefaultPhone) ?? PhoneModels.FirstOrDefault(); }
        }

        public IList<IPhoneModel> PhoneModels { get; set; } = new List<IPhoneModel>();

        public Image GetPhoneImage(out string imageSource)
        {
            imageSource = _imageSource;
            return _image;
        }

        public bool IsImageInited { get; set; }

        public void SetPhoneImage(Image image, string imageSource)
        {
            _image = image;
            _imageSource = imageSource;
            IsImageInited = true;
        }

        public void SetName(string altName)
        {
            _altName = altName;
        }
    }
}
