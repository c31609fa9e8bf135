using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public interface IControlWithRoundedCorners
    {
        int RoundedCornerRadius { get; set; }
    }

    /// <summary>
    /// Gives the text and image of the button that shows an item of a TsButtonsBoard.
    /// </summary>
    public interface ITsButtonsBoardCustomFormatter
    {
        void Format(object obj, out string text, out Image image);
    }

    /// <summary>
    /// Sets how the button of an item of a TsButtonsBoard is highlighted.
    /// </summary>
    public interface ITsButtonsBoardHighlightFormatter
    {
        void Format(object obj, ref HighlightInfo highlightInfo);
    }

    /// <summary>
    /// Styles the button that a DoubleImageButtonsBoard made for an item.
    /// </summary>
    public interface IDoubleImageButtonsBoardConverter
    {
        void Convert(object item, DoubleImageButton button);
    }

    /// <summary>
    /// Makes (GetControl; null means the board's own ContentButton) and styles (Convert) the control
    /// that a ContentButtonsBoard shows for an item.
    /// </summary>
    public interface IContentToControlConverter
    {
        Control GetControl(object item);

        void Convert(object item, Control control);
    }

    /// <summary>
    /// Shows the item's text on the button.
    /// </summary>
    public class DefaultDoubleImageButtonsBoardConverter : IDoubleImageButtonsBoardConverter
    {
        public void Convert(object item, DoubleImageButton button)
        {
            button.ButtonText = item == null ? string.Empty : item.ToString();
        }
    }

    public delegate void TabChangingEventHandler(object sender, TabChangingEventArgs e);

    /// <summary>
    /// A WaitingCountdown tick: the run's period, the seconds left and the user data.
    /// </summary>
    public delegate void UpdateHandler(int waitingPeriod, int counter, object userData);

    public delegate void TimeoutHandler(int waitingPeriod, object userData);
}
