namespace Exodus.Core.UsersManagement
{
    /// <summary>
    /// Role of a user
    /// </summary>
    public enum Role
    {
        User = 0,
        Admin = 1
    }
}
