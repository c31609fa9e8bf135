namespace Exodus.Core.UsersManagement
{
    /// <summary>
    /// Access level granted on a feature
    /// </summary>
    public enum Permission
    {
        None = 0,
        NoAccess = None,
        View = 1,
        Edit = 2
    }
}
