/*
 * Base class for button-style settings; visibility, enabling and initialization follow
 * SettingsModel unchanged.
 */
namespace Exodus.UMETouch.Settings2.Model
{
    public abstract class SettingsAction : SettingsModel
    {

        #region Public functions

        public void BlockAction()
        {
            
        }

        #endregion
    }
}
