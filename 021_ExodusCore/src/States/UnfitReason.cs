namespace Exodus.Core.States
{
    public enum UnfitReason { 
        Unknown,
        UnfitForUploadApps, 
        UnfitForInstallContent, 
        UnfitForFlash,
        UnfitForSource,
        UnfitForTarget,
        Wipe,
        NoModel,
        NotLoaded,
        NotInstalled,
        NotInFlashMode,
        NotSupported,
        PassCodeLocked
    }
}
