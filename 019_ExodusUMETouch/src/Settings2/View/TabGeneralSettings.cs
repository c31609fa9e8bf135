/*
 * The settings of SettingsDialog2 on one control: the system, version and reports setting views,
 * one tab each.
 */
using System.Windows.Forms;

namespace Exodus.UMETouch.Settings2.View
{
    public class TabGeneralSettings : UserControl
    {
        public TabGeneralSettings()
        {
            SuspendLayout();
            var tabControl = new TabControl { Dock = DockStyle.Fill };
            tabControl.TabPages.Add(CreatePage("System", new TabSystemSettings()));
            tabControl.TabPages.Add(CreatePage("Version", new TabVersionSettings()));
            tabControl.TabPages.Add(CreatePage("Reports", new TabReportsSettings()));
            Controls.Add(tabControl);
            ResumeLayout(false);
        }

        private static TabPage CreatePage(string text, Control view)
        {
            var page = new TabPage(text);
            view.Dock = DockStyle.Fill;
            page.Controls.Add(view);
            return page;
        }
    }
}
