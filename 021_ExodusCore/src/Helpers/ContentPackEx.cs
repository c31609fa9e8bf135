using Exodus.Types;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Designates current content pack state
    /// </summary>
    public class ContentPackEx
    {
        /// <summary>
        /// Content pack
        /// </summary>
        public ContentPack ContentPack;
        
        /// <summary>
        /// Whether selected by user. This selection is considered for <c>AutoInstall</c> porpose
        /// </summary>
        public bool SelectedByUser;
        
        /// <summary>
        /// Whether current transfer can execute this pack
        /// </summary>
        public bool Available;
        
        /// <summary>
        /// Thether part of package to install in progress
        /// </summary>
        public bool SMSInstallation;

        public ContentPackEx(ContentPack contentPack)
        {
            this.ContentPack = contentPack;
            this.SelectedByUser = contentPack.AutoInstall;
            this.Available = true;
            this.SMSInstallation = false;
        }
    }
}
