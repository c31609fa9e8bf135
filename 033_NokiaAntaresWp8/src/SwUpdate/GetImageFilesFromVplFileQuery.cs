using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Nokia.Antares.Query;
using Nokia.Antares.Untestable;

namespace Nokia.Antares.Wp8.SwUpdate
{
    using Nokia.Antares.Contract;
    
    /// <summary>
    /// Query for returning binary image file names from a VPL file.
    /// </summary>
    [Wp8Contract]
    public sealed class GetImageFilesFromVplFileQuery : Query<IEnumerable<string>>
    {
        /// <summary>
        /// The action context.
        /// </summary>
        [Dependency]
        internal IActionContext ActionContext = null;
    
        /// <summary>
        /// The vpl path.
        /// </summary>
        private readonly string vplFile;
    
        /// <summary>
        /// Initializes a new instance of the GetImageFilesFromVplFileQuery class.
        /// </summary>
        /// <param name="vplFile">The vpl file full path.</param>
        public GetImageFilesFromVplFileQuery(string vplFile)
        {
            this.vplFile = vplFile;
        }
    
        protected override IEnumerable<string> ExecuteCore()
        {
            GetFileStreamQuery getFileStreamQuery = new GetFileStreamQuery(this.vplFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            this.ActionContext.Execute(getFileStreamQuery, CancellationToken);
            
            try
            {
                XElement vplContent = XElement.Load(getFileStreamQuery.Result);
                IEnumerable<string> result =
                    vplContent.Elements("Variant").Elements("FileList").Elements("File").Where(
                        c =>
                        c.Element("FileType").Value == "Binary" &&
                        c.Element("FileSubType").Value == "WindowsPhone").Select(c => c.Element("Name").Value);
                return result;
            }
            catch (System.Exception)
            {
                throw new InvalidOperationException("Invalid vpl file");
            }
            finally
            {
                getFileStreamQuery.Result.Dispose();
            }
        }
    }
}
