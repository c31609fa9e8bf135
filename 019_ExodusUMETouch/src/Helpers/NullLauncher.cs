/*
 * A launcher that never reports a dump file and whose Launch does nothing except return success.
 */
namespace Exodus.UMETouch.Helpers
{
    public class NullLauncher : BaseLauncher
    {
        public NullLauncher()
        {
        }

        public override bool GotNewUfdFile(string ufdDir)
        {
            return false;
        }

        public override bool Launch()
        {
            return true;
        }
    }
}
