namespace Exodus.Core.License.Fetchers
{
    internal interface ILicenseFetcher
    {
        /// <summary>
        /// Retrieves license file from external source
        /// </summary>
        /// <returns>License file contents or null if does not exist</returns>
        byte[] Fetch();
    }
}
