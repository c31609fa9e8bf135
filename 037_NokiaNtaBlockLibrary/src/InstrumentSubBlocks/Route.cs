/*
 * Instrument extension that names a route, edited in the property grid through RouteNameEditor.
 */
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class Route : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Route; }
        }

        private string name = null;

        /// <summary>
        /// The setter stores any string, including null or one longer than 16 characters. The
        /// length limit in the description is not enforced here.
        /// </summary>
        [PropertyOrder(1)]
        [Description("RouteName should be 16 characters,If it exceeds 16 char it might be affected in online mode \n\r Red mark indicates that RouteName exceded 16 chars.")]
        [Editor(typeof(RouteNameEditor),typeof(UITypeEditor))]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Route()
        {
        }

        public Route(string name)
        {
            this.Name = name;
        }
    }
}
