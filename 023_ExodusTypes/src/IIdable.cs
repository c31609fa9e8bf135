namespace Exodus.Types
{
    /// <summary>
    /// An object known by an integer id (from the product database) and a key to index it by.
    /// </summary>
    public interface IIdable
    {
        int GetIntID();
        int GetIntKey();
    }
}
