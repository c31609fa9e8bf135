using System.IO;
using Exodus.Core.Configuration;
using Xunit;

namespace Exodus.Core.Tests
{
    public class BackupDirPathTests
    {
        /// <summary>/backupdirpath as App hands it on: a folder that holds files is refused, an empty one is accepted.</summary>
        [Fact]
        public void BackupDirPath_NonEmptyFolderIsRefused_EmptyFolderIsAccepted()
        {
            // Add lower-cases the value, so the folder name is kept lower-case.
            string dir = Path.Combine(Path.GetTempPath(), "exodus-backup-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "old.bak");
            File.WriteAllText(file, "x");
            try
            {
                PredefinedParams.Instance.Add("/backupdirpath", " " + dir + " ", readParamValueFromNonExistingKey: true);
                PredefinedParamData param = PredefinedParams.Instance.Get(PredefinedParams.ParamNameBackupDirPath);

                var refused = Assert.Throws<InvalidPredefinedParamException>(() => param.ValidateValue());
                Assert.Contains("is not empty", refused.Message);

                File.Delete(file);
                param.ValidateValue();
                Assert.Equal(dir, param.ParamValue);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
