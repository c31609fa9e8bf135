/*
 * Pends and undoes edits in version control for the account and machine running the process. The
 * constructor authenticates to a fixed team project collection and finds that user's workspace on
 * this computer, which both public methods use; Instance creates one shared helper on first
 * access.
 */
using System;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace Tfs
{
    public class TfsHelper
    {
        private static TfsHelper _TfsHelper;

        private string _TfsUri;

        private string _TfsUserName;

        private string _ComputerName;

        private TfsTeamProjectCollection _TfsTeamProjectCollection;

        private VersionControlServer _Service;

        private Workspace _Workspace;

        private int _CheckOutResult;

        private int _UndoCheckOutResult;

        public static TfsHelper Instance
        {
            get { 
                // The helper is built on the first read of Instance and then reused, though the
                // public constructor still allows more instances.
                if(_TfsHelper ==null )
                {
                    _TfsHelper  = new TfsHelper();
                }
                return TfsHelper._TfsHelper; }
        }

        public TfsHelper()
        {
            _TfsUri = "http://tfs.example:8080/tfs/defaultcollection";
            _TfsTeamProjectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(_TfsUri));
            _TfsTeamProjectCollection.EnsureAuthenticated();
            _Service = (VersionControlServer)_TfsTeamProjectCollection.GetService(typeof(VersionControlServer));
            _TfsUserName = string.Format("{0}\\{1}", System.Environment.UserDomainName, System.Environment.UserName);
            _ComputerName = System.Environment.MachineName;
            _Workspace = _Service.GetWorkspace(_ComputerName, _TfsUserName);
        }


        /// <summary>
        /// Checkout files that will be edited.
        /// </summary>
        /// <param name="absFilePaths">绝对文件路径</param>

        public void CheckOutForEdit(string[] absFilePaths)
        {
                // Full recursion means a directory path also pends edits for everything beneath
                // it, without taking a lock.
                _CheckOutResult =  _Workspace.PendEdit(absFilePaths, RecursionType.Full, null, LockLevel.None, false);
        }

        /// <summary>
        /// Undo the Checkout of specified files.
        /// </summary>
        /// <param name="absFilePaths">绝对文件路径</param>

        public void UndoCheckOut (string[] absFilePaths) 
        {
            _UndoCheckOutResult = _Workspace.Undo(absFilePaths, RecursionType.Full);
        }
        
    }
}
