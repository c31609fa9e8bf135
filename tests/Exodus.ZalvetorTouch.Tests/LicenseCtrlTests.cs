using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Exodus.UMETouch.Dialogs.Lightbox;
using Xunit;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Tests
{
    public class LicenseCtrlTests
    {
        [Fact]
        public void TheLicenceScreenOpensWithItsPanelsAndCaptionedButtonsLaidOutInside()
        {
            using (var form = new Form())
            {
                var license = new LicenseCtrl();
                form.ClientSize = license.Size;
                form.Controls.Add(license);
                form.Show();
                Application.DoEvents();

                var controls = Descendants(license).ToList();
                var panels = controls.OfType<Panel>().ToList();
                var buttons = controls.OfType<ExodusButton>().ToList();
                Assert.Equal(5, buttons.Count);
                foreach (Control c in panels.Concat<Control>(buttons))
                {
                    Assert.False(c.Bounds.IsEmpty, c.Name + " has no size");
                    Assert.True(c.Parent.ClientRectangle.Contains(c.Bounds), c.Name + " " + c.Bounds + " lies outside " + c.Parent.Name);
                }
                Assert.All(buttons, b => Assert.False(string.IsNullOrEmpty(b.Text), b.Name + " has no caption"));
            }
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in Descendants(c))
                    yield return d;
            }
        }
    }
}
