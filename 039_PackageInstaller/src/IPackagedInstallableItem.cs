namespace PackageInstaller
{
    public interface IPackagedInstallableItem : IPackagedItem, IInstallable
    {
    }
}
