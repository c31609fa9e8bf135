using Exodus.Connector;
using Exodus.Types;
using Exodus.UMETouch.Settings2.Model;
using Xunit;
using AppSettings = Exodus.UMETouch.Properties.Settings;
using SettingsModel = Exodus.UMETouch.Settings2.Model.Settings;

namespace Exodus.UMETouch.Tests
{
    public class SettingsModelTests
    {
        [Fact]
        public void ASettingReadsItsSavedValue_AndSaveWritesTheChangedValueBack()
        {
            bool saved = AppSettings.Default.EnableSounds;
            var settings = new SettingsModel(null, null);
            try
            {
                Assert.Equal(saved, settings.PlayNotificationSounds.Value);

                settings.PlayNotificationSounds.Value = !saved;
                settings.Save();

                Assert.Equal(!saved, AppSettings.Default.EnableSounds);
                Assert.Equal(saved ? 0u : 1u, DataSource.IniFile.GetDWORD("UserInterface", "EnableSounds"));
            }
            finally
            {
                settings.PlayNotificationSounds.Value = saved;
                settings.Save();
            }
        }
    
        [Fact]
        public void AFixedNumberChangeNeedsThePassword_AWrongOneIsRefusedAndReported_ACancelIsRefusedSilently()
        {
            // The setting is shown (and its value read) only on Physical units that allow fixed numbers.
            var type = AppSettings.Default.ApplicationType;
            var allow = AppSettings.Default.AllowFeature_AddFixedNumber;
            AppSettings.Default["ApplicationType"] = ApplicationType.Physical;
            AppSettings.Default["AllowFeature_AddFixedNumber"] = true;
            try
            {
                var entries = new System.Collections.Generic.Queue<PasswordResult>(new[]
                    { new PasswordResult("0000"), new PasswordResult(), new PasswordResult("1234") });
                int errors = 0;
                var settings = new SettingsModel(() => entries.Dequeue(), () => errors++);
                bool before = settings.FixedNumberSetting.Value;

                settings.FixedNumberSetting.Value = !before;
                Assert.Equal(before, settings.FixedNumberSetting.Value);
                Assert.Equal(1, errors);

                settings.FixedNumberSetting.Value = !before;
                Assert.Equal(before, settings.FixedNumberSetting.Value);
                Assert.Equal(1, errors);

                settings.FixedNumberSetting.Value = !before;
                Assert.Equal(!before, settings.FixedNumberSetting.Value);
                Assert.Equal(1, errors);
            }
            finally
            {
                AppSettings.Default["ApplicationType"] = type;
                AppSettings.Default["AllowFeature_AddFixedNumber"] = allow;
            }
        }

        [Fact]
        public void AFixedNumberChangeTakesThePasswordSetForTheUnit()
        {
            var type = AppSettings.Default.ApplicationType;
            var allow = AppSettings.Default.AllowFeature_AddFixedNumber;
            var password = AppSettings.Default.FixedNumberPassword;
            AppSettings.Default["ApplicationType"] = ApplicationType.Physical;
            AppSettings.Default["AllowFeature_AddFixedNumber"] = true;
            AppSettings.Default["FixedNumberPassword"] = "8642";
            try
            {
                var entries = new System.Collections.Generic.Queue<PasswordResult>(new[]
                    { new PasswordResult("1234"), new PasswordResult("8642") });
                var settings = new SettingsModel(() => entries.Dequeue(), () => { });
                bool before = settings.FixedNumberSetting.Value;

                settings.FixedNumberSetting.Value = !before;
                Assert.Equal(before, settings.FixedNumberSetting.Value);

                settings.FixedNumberSetting.Value = !before;
                Assert.Equal(!before, settings.FixedNumberSetting.Value);
            }
            finally
            {
                AppSettings.Default["ApplicationType"] = type;
                AppSettings.Default["AllowFeature_AddFixedNumber"] = allow;
                AppSettings.Default["FixedNumberPassword"] = password;
            }
        }
    }
}
