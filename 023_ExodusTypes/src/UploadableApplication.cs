using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;

namespace Exodus.Types
{
    /// <summary>
    /// Provides information about an application that is available for uploaded to the phone.
    /// </summary>
    public class UploadableApplication
    {
        private readonly string name;

        private readonly string pictureFilePath;

        private readonly IPhoneModel model;

        private readonly IDictionary<string, string> filesByRole;

        private readonly string price;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadableApplication"/> class.
        /// </summary>
        /// <param name="name">The name of the application.</param>
        /// <param name="model">The phone model this application is for.</param>
        /// <param name="pictureFilePath">The absolute path of an image file.</param>
        /// <param name="filesByRole">A dictionary of file paths pointing to the files that need to be uploaded,
        /// organized by the role of the file, for example "CAP".</param>
        /// <param name="price">The application price.</param>
        public UploadableApplication(
            string name,
            IPhoneModel model,
            string pictureFilePath,
            IDictionary<string, string> filesByRole,
            string price)
        {
            this.name = name;
            this.model = model;
            this.pictureFilePath = pictureFilePath;
            this.filesByRole = filesByRole;
            this.price = price;
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the picture of the application.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Any error retreiving the picture is ignored.")]
        public Image Picture
        {
            get
            {
                if (string.IsNullOrEmpty(this.pictureFilePath))
                {
                    return null;
                }

                if (!File.Exists(this.pictureFilePath))
                {
                    return null;
                }

                try
                {
                    return new Bitmap(this.pictureFilePath);
                }
                catch (IOException)
                {
                    return null;
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the application price.
        /// </summary>
        public string Price
        {
            get { return price; }
        }

        /// <summary>
        /// Gets the phone model this application is for.
        /// </summary>
        public IPhoneModel Model
        {
            get { return this.model; }
        }

        /// <summary>
        /// Gets the absolute path of an image file.
        /// </summary>
        public string PictureFilePath
        {
            get { return this.pictureFilePath; }
        }

        /// <summary>
        /// Gets a dictionary of file paths pointing to the files that need to be uploaded,
        /// organized by the role of the file, for example "CAP".
        /// </summary>
        public IDictionary<string, string> FilesByRole
        {
            get { return this.filesByRole; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
