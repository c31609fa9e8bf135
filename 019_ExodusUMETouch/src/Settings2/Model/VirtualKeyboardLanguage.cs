/*
 * Action button shown only while the virtual keyboard feature flag is set. Because SettingsModel
 * checks Visible at construction, Initialize runs only if the flag was already set at that moment.
 */
namespace Exodus.UMETouch.Settings2.Model
{
    public class VirtualKeyboardLanguage : SettingsAction
    {
        #region Public

        public override bool Visible
        {
            get { return Exodus.UMETouch.Properties.Settings.Default.AllowFeature_VirtualKeyboard; }
        }

        #endregion
    }
}
