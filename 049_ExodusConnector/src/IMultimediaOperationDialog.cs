/*
 * The progress dialog of a multimedia (file by file) operation, shown through IUICallback.
 */
namespace Exodus.Connector
{
    public interface IMultimediaOperationDialog
    {
        void ShowDialog();
        string Title { set; }
        ulong TotalFileCount { set; }
        void NewFile(string fileName, ulong fileSize, ulong optionalFileNumber, ulong initialFileProgressPosition);
    }
}
