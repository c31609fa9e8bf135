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
        NotSupported,
        PassCodeLocked,
        // The names that the autodetect page gives the reasons above (its messages: the device
        // can't take apps, content, flash).
        NotLoaded = UnfitForUploadApps,
        NotInstalled = UnfitForInstallContent,
        NotInFlashMode = UnfitForFlash
    }
}
