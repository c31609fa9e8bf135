/*
 * Factory reset action whose Visible is always false, so it is never initialized at construction,
 * reports itself as disabled and stays hidden from the settings screen.
 */
namespace Exodus.UMETouch.Settings2.Model
{
    public class FactoryReset : SettingsAction
    {
        public override bool Visible
        {
            get
            {
                return false;
            }
        }

        public void Execute()
        {

            System.Diagnostics.Process.Start("notepad.exe");
        }
    }
}
