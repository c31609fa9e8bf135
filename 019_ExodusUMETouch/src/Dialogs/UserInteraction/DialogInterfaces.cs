/*
 * The progress and message dialogs of a running operation, as the page's user interaction (BasicUi)
 * sees them. They are not windows of their own: ShowDialog and HideDialog ask their IDialogOwner to
 * place them in, or take them out of, the side's panel of the page.
 */
using System.Windows.Forms;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    public interface IDialogOwner
    {
        void Show(Control dialog);

        void Hide(Control dialog);
    }

    public interface IBaseDialog
    {
        void ShowDialog();

        void HideDialog();
    }

    public interface IDialogMessage
    {
        string Title { set; }

        string Message { set; }
    }

    /// <summary>
    /// A busy indication with a title and a message.
    /// </summary>
    public interface IAsyncIndicationDialog
    {
        string Title { set; }

        string Message { set; }
    }

    /// <summary>
    /// The progress of a phonebook operation, entry by entry.
    /// </summary>
    public interface IPhoneBookOperationDialog
    {
        string Title { set; }

        int TotalEntries { set; }

        int CurrentEntry { set; }
    }

    /// <summary>
    /// The progress of a whole transfer, content type by content type (TransferProgressDialog).
    /// </summary>
    public interface ITransferProgressDialog
    {
    }
}
