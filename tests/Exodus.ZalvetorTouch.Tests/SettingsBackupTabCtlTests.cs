using System.IO;
using System.Linq;
using System.Windows.Forms;
using Exodus.UMETouch.Controls;
using Xunit;
using Zalvetor.Exodus.UI.Controls;
using CoreSettings = Exodus.Core.Properties.Settings;

namespace Exodus.UMETouch.Tests
{
    public class SettingsBackupTabCtlTests
    {
        [Fact]
        public void TheBackupTabOpensWithTheWarningShownWhenTheSavedFolderIsMissing()
        {
            var saved = CoreSettings.Default.LocalBackupPath;
            CoreSettings.Default.LocalBackupPath = Path.Combine(Path.GetTempPath(), "SettingsBackupTabCtlTests-missing");
            try
            {
                using (var form = new Form())
                {
                    var tab = new SettingsBackupTabCtl();
                    form.Controls.Add(tab);
                    form.Show();
                    Application.DoEvents();

                    var warning = tab.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<WarningPanel>().Single();
                    Assert.True(warning.Visible);
                }
            }
            finally
            {
                CoreSettings.Default.LocalBackupPath = saved;
            }
        }
    }
}
