using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Nokia.NtaBlockLibrary.UISupport;
using Xunit;

namespace Nokia.NtaBlockLibrary.Tests
{
    public class UISupportTests
    {
        private sealed class Context : ITypeDescriptorContext
        {
            public Context(object instance) { Instance = instance; }
            public object Instance { get; private set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        private sealed class DropDown : IServiceProvider, IWindowsFormsEditorService
        {
            public int Pick;
            public object GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { if (Pick >= 0) ((ListBox)control).SelectedIndex = Pick; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        // The property grid asks only for browsable properties; base-class properties come first by their order.
        [Fact]
        public void PropertySorterOrdersBlockPropertiesByPropertyOrder()
        {
            var block = new GsmTXPclRequest();
            TypeConverter converter = TypeDescriptor.GetConverter(block);

            string[] names = converter.GetProperties(new Context(block), block, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();

            Assert.IsType<PropertySorter>(converter);
            Assert.Equal(new[] { "SubBlockType", "RFBand", "Channel", "TSActivity", "Modulation", "BurstLength", "DataType",
                "TS_0_PCL", "TS_1_PCL", "TS_2_PCL", "TS_3_PCL", "TS_4_PCL", "TS_5_PCL", "TS_6_PCL", "TS_7_PCL" }, names);
        }

        [Fact]
        public void Q8dBmConverterShowsAndParsesDbm()
        {
            var converter = new Q8dBmTypeConverter();

            Assert.Equal("-50", converter.ConvertTo(null, CultureInfo.InvariantCulture, (short)-12800, typeof(string)));
            Assert.Equal("1.5", converter.ConvertTo(null, CultureInfo.InvariantCulture, (short)384, typeof(string)));
            Assert.Equal((short)384, converter.ConvertFrom(null, CultureInfo.InvariantCulture, " 1.5 "));
            Assert.Equal((short)-32768, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "-128"));
        }

        [Fact]
        public void Q8dBmConverterRejectsLevelOutsideQ8Range()
        {
            var converter = new Q8dBmTypeConverter();

            Assert.Throws<ArgumentOutOfRangeException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "128"));
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "high"));
        }

        [Fact]
        public void ArbBandConverterNamesBandOfTheBlocksSystem()
        {
            var converter = new RFTXArbRFBandTypeConverter();
            var lte = new ArbTXRequest { System = RFMode.LTE };

            Assert.Equal("Band3", converter.ConvertTo(new Context(lte), null, (short)2, typeof(string)));
            Assert.Equal("Band1", converter.ConvertTo(new Context(lte), null, (short)999, typeof(string)));
            Assert.Equal((short)LteBand.Band7, converter.ConvertFrom(new Context(lte), null, "band7"));
            Assert.Throws<ArgumentException>(() => converter.ConvertFrom(new Context(lte), null, "GSM900"));
        }

        // The grid keeps one editor per property, so a later drop-down closed without a pick must keep the value.
        [Fact]
        public void ArbBandEditorKeepsBandWhenDropDownClosesWithoutPick()
        {
            var lte = new ArbTXRequest { System = RFMode.LTE };
            var editor = (UITypeEditor)TypeDescriptor.GetProperties(lte)["RFBand"].GetEditor(typeof(UITypeEditor));
            var dropDown = new DropDown { Pick = 2 };

            Assert.Equal((short)LteBand.Band3, editor.EditValue(new Context(lte), dropDown, (short)0));
            dropDown.Pick = -1;
            Assert.Equal((short)LteBand.Band5, editor.EditValue(new Context(lte), dropDown, (short)LteBand.Band5));
        }

        [Fact]
        public void ArbBandConverterRefusesBlocksOfDifferentSystems()
        {
            var converter = new RFTXArbRFBandTypeConverter();
            var blocks = new SubBlock[] { new ArbTXRequest { System = RFMode.GSM }, new ArbTXRequest { System = RFMode.LTE } };

            Assert.Equal("", converter.ConvertTo(new Context(blocks), null, (short)1, typeof(string)));
            Assert.Throws<InvalidOperationException>(() => converter.ConvertFrom(new Context(blocks), null, "GSM900"));
            Assert.Throws<InvalidOperationException>(() => converter.ConvertTo(new Context("not a block"), null, (short)1, typeof(string)));
        }
    }
}
