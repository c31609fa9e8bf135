// Stand-in for IMAPI2.LocationType: where the data of a restore from a burnt disc lies. FromZDrive,
// the disc drive, has the id of the disc location of Exodus.Types (CDPhoneDataLocation, 5).
namespace IMAPI2
{
    public enum LocationType
    {
        FromZDrive = 5
    }

    public static class LocationTypeExtensions
    {
        public static int GetIntID(this LocationType locationType)
        {
            return (int)locationType;
        }
    }
}
