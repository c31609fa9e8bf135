/*
 * Named triggers for leaving the transfer-type selection, grouped by product variant. Inheritance
 * gives each variant the triggers of its base: Backup for all, plus Restore and PhoneToPhone for
 * Kiosk and Ume.
 */
using Exodus.Core.States.Ume;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// Abstract and without instance members, so it serves only as a holder for static triggers.
    /// </summary>
    public abstract class StateSelectTransferTypeTriggers
    {
        public static readonly Trigger Backup = new Trigger("StateSelectTransferType.Backup");
    }

    public abstract class StateSelectTransferTypeTriggersUfed : StateSelectTransferTypeTriggers
    {
        public static readonly Trigger ExtractSim = new Trigger("StateSelectTransferType.ExtractSim");
        public static readonly Trigger SimCloning = new Trigger("StateSelectTransferType.SimCloning");
        public static readonly Trigger PhysicalDump = new Trigger("StateSelectTransferType.PhysicalDump");
        public static readonly Trigger FileSystemDump = new Trigger("StateSelectTransferType.FileSystemDump");
        public static readonly Trigger ExtractPasswords = new Trigger("StateSelectTransferType.ExtractPasswords");
        public static readonly Trigger RunTool = new Trigger("StateSelectTransferType.RunTool");
    }

    /// <summary>
    /// These triggers carry the "StateSelectTransferTypeUme" prefix in their names, like the Ume
    /// triggers.
    /// </summary>
    public abstract class StateSelectTransferTypeTriggersKiosk : StateSelectTransferTypeTriggers
    {
        public static readonly Trigger Restore = new Trigger("StateSelectTransferTypeUme.Restore");
        public static readonly Trigger PhoneToPhone = new Trigger("StateSelectTransferTypeUme.PhoneToPhone");
    }

    /// <summary>
    /// Ume derives from Kiosk, so through the subclass it also reaches Backup, Restore and
    /// PhoneToPhone.
    /// </summary>
    public abstract class StateSelectTransferTypeTriggersUme : StateSelectTransferTypeTriggersKiosk
    {
        public static readonly Trigger Diagnostics = new Trigger("StateSelectTransferTypeUme.Diagnostics");
        public static readonly Trigger Maintenance = new Trigger("StateSelectTransferTypeUme.Maintenance");
        public static readonly Trigger Wipe = new Trigger("StateSelectTransferTypeUme.Wipe");
        public static readonly Trigger BackupFlashRestore = new Trigger("StateSelectTransferTypeUme.BackupFlashRestore");
        public static readonly Trigger InstallContent = new Trigger("StateSelectTransferTypeUme.InstallContent");
        public static readonly Trigger Buyback = new Trigger("StateSelectTransferTypeUme.Buyback");
        public static readonly Trigger Flash = new Trigger("StateSelectTransferTypeUme.Flash");                
    }
}
