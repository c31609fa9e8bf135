/*
 * Maps a dialog answer to a yes/no flag so callers can branch on a bool: OK and Yes give true,
 * Cancel and No give false, and any other value (Abort, Retry, Ignore, None) throws rather than
 * being treated as either answer.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    /// <summary>
    /// A couple of handy DialogResult extensions.
    /// </summary>
    public static class DialogResultExtension
    {
        /// <summary>
        /// Converts the current DialogResult value to bool.
        /// </summary>
        /// <param name="result">current result</param>
        /// <returns>true on OK or Yes, false on Cancel or No, exception otherwise</returns>
        /// <exception cref="InvalidEnumArgumentException">on any other result value</exception>
        public static bool AsBool(this DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK:
                case DialogResult.Yes:
                    return true;
                case DialogResult.Cancel:
                case DialogResult.No:
                    return false;
                default:
                    // Throwing here keeps an unexpected answer from being read as a decision.
                    throw new InvalidEnumArgumentException();
            }

        }
    }
}
