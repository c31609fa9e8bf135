using System;
using System.Linq;
using Exodus.Connector;
using Exodus.Types;
using System.IO;
using log4net;
using System.Threading;

namespace Exodus.Core.States.Operations
{
    public class StateDoCopy : StateOperationBase
    {
        public static readonly Trigger CopyCompleted = new Trigger("StateDoCopy.CopyCompleted");

        public StateDoCopy(StateConstructionData stateConstructionData)
            : base(stateConstructionData, false, true) { }

        protected override void PrepareTransfer()
        {   
            mLog.Info("StateDoCopy.PrepareTransfer - clear target data location before copying into it.");
        }

        //called from thread so make sure to marshal to UI thread if needed
        protected override bool DoTransfer()
        {        
            //tell UI that we start writing data

            _dialog = Ui.GetMMOperationDialog(Side.Phone);

            _dialog.ShowDialog();

            _dialog.Title = DataSource.GetString(StringId.DataTypeNames_Backup);

            TransferSetup setup = Context.TransferSetup;

            _dialog.TotalFileCount = (ulong)CountFiles(setup.PhoneDataLocation.Path);
            try
            {
                //now copy from file system to the target at USB phone

                string outputFolder = Path.Combine(setup.DiskToUsbRestoreLocation.Path, String.Format("Backup_{0:yyyyMMddHHmmss}", DateTime.Now));
                Directory.CreateDirectory(outputFolder); 
                CopyFolder(setup.PhoneDataLocation.Path, outputFolder);
                TransferManager.WriteCopyStatistics(true);
            }
            catch
            {
                TransferManager.WriteCopyStatistics(false);
                throw new UsbWriteFailedException();
            }

            //give UI small delay before closing dialog because windows does not refresh fast enough and
            //when UI receives this trigger and shows next question that was behind this dialog
            //it hides the question in some cases so user does not see the question ask =(
            Thread.Sleep(1000);

            return true; //no cancelation
        }

        //called from UI thread so do any UI here
        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            //no longer need physical copy of phone in pc folder as we are done. We can delete it

            mLog.Info("StateDoCopy.FinalizeTransferStage - clear source data location. We don't need it anymore.");
            ClearPhoneDataLocation();

            TransferSetup setup = Context.TransferSetup;
            setup.RestoreStageType = RestoreStageType.None;
        }

        static int CountFiles(string folder)
        {
            //count files in current folder
            int fileCount = Directory.GetFiles(folder).Count();
            var subfolders = Directory.GetDirectories(folder);
            fileCount += subfolders.Sum(f => CountFiles(f));
            return fileCount;
        }



        void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            //copy files from this folder to target
            var files = Directory.GetFiles(sourceFolder);
            foreach (var file in files)
            {
                //we are writing file now, show it
                UpdateStatus(file);

                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                File.Copy(file, dest);
            }


            //copy rest of the folders recursively
            var folders = Directory.GetDirectories(sourceFolder);
            foreach (var folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(folder, dest);
            }
        }

        void UpdateStatus(string file)
        {
            //set new file to write to UI
            _dialog.NewFile(Path.GetFileName(file), 0, 0, 0);
        }

        protected override Trigger GetExitTrigger()
        {
            return CopyCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
        }

        private IMultimediaOperationDialog _dialog;
    }
}
