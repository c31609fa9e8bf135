namespace Exodus.Core.States.Ufed
{
    using Exodus.Types;

    /// <summary>
    /// The operator confirms (or changes on the page) the local folder that receives the extracted data.
    /// Without a choice the configured local backup path is used.
    /// </summary>
    public class StateSelectTargetPath : StateWithUi
    {
        public static readonly Trigger TargetPathSelected = new Trigger("StateSelectTargetPath.TargetPathSelected");

        public StateSelectTargetPath(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public void GoNext()
        {
            var transferSetup = Context.TransferSetup;
            if (transferSetup.PhoneDataLocation == null)
            {
                transferSetup.PhoneDataLocation = new LocalPhoneDataLocation(Context.Settings.SingleBackupLocation ? PhoneDataLocation.InstanceNamingType.SameDirForSingle : PhoneDataLocation.InstanceNamingType.Normal,
                    Context.Settings.LocalBackupPath);
            }

            Fire(TargetPathSelected);
        }
    }
}
