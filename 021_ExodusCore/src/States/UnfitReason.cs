namespace Exodus.Core.States
{
    public enum UnfitReason { 
        Unknown,
        UnfitForUploadApps, 
        UnfitForInstallContent, 
        UnfitForFlash,
        UnfitForSource,
        UnfitForTarget,
        Wipe
    }
}
