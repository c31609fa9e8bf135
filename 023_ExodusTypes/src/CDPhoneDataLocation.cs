namespace Exodus.Types
{
    public class CDPhoneDataLocation : TemporaryPhoneDataLocation
    {
        public string BurnerDrivePath { get; set; }

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.CD;
        }

        public override string RootPath
        {
            get
            {
                // This is because we want to take this call AFTER the burner drive path was initialized.
                if(!string.IsNullOrEmpty(BurnerDrivePath))
                {
                    return BurnerDrivePath;
                }
                return(base.RootPath);
            }
        }
    }
}
