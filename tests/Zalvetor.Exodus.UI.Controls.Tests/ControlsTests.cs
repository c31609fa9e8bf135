using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Exodus.Types;
using Xunit;

namespace Zalvetor.Exodus.UI.Controls.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Every public control of the library that a form can create, except LightboxDialog, which needs
        /// the WPF main window.
        /// </summary>
        public static IEnumerable<object[]> Controls()
        {
            return typeof(TsButtonsBoard).Assembly.GetExportedTypes()
                .Where(t => t.Name != "LightboxDialog" && !t.IsAbstract && typeof(Control).IsAssignableFrom(t)
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => new object[] { t.Name });
        }

        [Theory]
        [MemberData(nameof(Controls))]
        public void EachControlConstructsAndPaints(string name)
        {
            Type type = typeof(TsButtonsBoard).Assembly.GetExportedTypes().Single(t => t.Name == name);
            using (var control = (Control)Activator.CreateInstance(type))
            {
                if (control.Width == 0 || control.Height == 0)
                    control.Size = new Size(200, 100);
                using (var bitmap = new Bitmap(control.Width, control.Height))
                    control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            }
        }

        private class Item : IIdable
        {
            public Item(int id) { Id = id; }
            public int Id { get; }
            public int GetIntID() { return Id; }
            public int GetIntKey() { return int.MinValue; }
        }

        [Fact]
        public void SelectingByIdMatchesBitsWithMaskAndWholeIdsWithout()
        {
            var items = new[] { new Item(1), new Item(2), new Item(4) };
            using (var board = new TsButtonsBoard { MultipleSelectable = true, Items = items })
            {
                board.SelectItemById(6, MessageParameters.Select | MessageParameters.Mask);
                Assert.Equal(new object[] { items[1], items[2] }, board.SelectedItems.Cast<object>());

                board.SelectItemById(2, MessageParameters.None);
                Assert.Equal(new object[] { items[2] }, board.SelectedItems.Cast<object>());
            }
        }

        [Fact]
        public void ACancelledTabChangeKeepsTheSelectedTab()
        {
            using (var tabs = new RoundedTabControl())
            {
                tabs.Controls.Add(new ExodusTabPage());
                tabs.Controls.Add(new ExodusTabPage());
                tabs.SelectedIndex = 0;

                tabs.TabChanging += (sender, e) => e.Cancel = e.NewIndex == 1;
                tabs.SelectedIndex = 1;

                Assert.Equal(0, tabs.SelectedIndex);
            }
        }
    }
}
