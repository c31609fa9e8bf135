namespace Exodus.Core.UsersManagement.Dal
{
    /// <summary>
    /// Describes the state of the users repository after loading
    /// </summary>
    public enum RepositoryStates
    {
        NotInitialized = 0,
        Valid = 1,
        RecoveredFromBackup = 2,
        RestoredToDefault = 3
    }
}
