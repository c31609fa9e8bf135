namespace Exodus.Types
{
    /// <summary>
    /// This class handles an Web Service instance.
    /// </summary>
    public class WebPhoneDataLocation : PhoneDataLocation
    {
        #region Constructors
 
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WebPhoneDataLocation() : base( InstanceNamingType.Fixed ) { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the root url to address a memory folder.
        /// </summary>
        public override string RootPath
        {
            get { return "localhost"; }
        }

        /// <summary>
        /// Gets or sets the instance folder name.
        /// </summary>
        public override string InstanceFolderName
        {
            get { return ""; }
            set { }
        }

        #endregion
        /// <summary>
        /// Deletes the data location.
        /// </summary>
        public override void ClearDataLocation()
        {
        }
    }

    public class NullPhoneDataLocation : PhoneDataLocation
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NullPhoneDataLocation()
            : base( InstanceNamingType.Rolling )
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the root url to address a memory folder.
        /// </summary>
        public override string RootPath
        {
            get { return ""; }
        }

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.Null;
        }

 
        #endregion
        /// <summary>
        /// Deletes the data location.
        /// </summary>
        public override void ClearDataLocation()
        {
        }
    }

    public class ComputerPhoneDataLocation : PhoneDataLocation
    {
        #region Constructors
 
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ComputerPhoneDataLocation() : base( InstanceNamingType.Fixed ) { }
        #endregion

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.Computer;
        }

        #region Methods

        /// <summary>
        /// Gets the root url to address a memory folder.
        /// </summary>
        public override string RootPath
        {
            get { return ""; }
        }
        #endregion
        /// <summary>
        /// Deletes the data location.
        /// </summary>
        public override void ClearDataLocation()
        {
        }
    }
}
