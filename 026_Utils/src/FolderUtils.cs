using System;
using System.IO;

namespace Utils {
  public class FolderUtils {
    private const string RootTmpFolderName = @"raldaRix";

    public static string UniqRandomTempFileName(string originalFileName)
    {
      // get the temp folder
      var tmpName = Path.Combine(Path.GetTempPath(), RootTmpFolderName, originalFileName);
      while (File.Exists(tmpName) || Directory.Exists(tmpName)) //file with the same name as the uniqFileName already exists (must be much more impossiblr)
      {
        tmpName = Path.Combine(Path.GetTempPath(), RootTmpFolderName, Guid.NewGuid() + "_" + originalFileName);
      }

      return tmpName;
    }

    public static string UniqRandomTempFileName(string folder, string originalFileName)
    {
      // get the full path and unique name for it
      string uniqFileName = Path.Combine(folder, originalFileName);              

      while (File.Exists(uniqFileName) || Directory.Exists(uniqFileName)) //file with the same name as the uniqFileName already exists (must be much more impossiblr)
      {
        uniqFileName = Path.Combine(folder, Guid.NewGuid() + "_" + originalFileName);
      }

      return uniqFileName;
    }

    public static string TempFolderPath(string subfolder)
    {
      var sub = string.IsNullOrEmpty(subfolder) ? string.Empty : subfolder + @"\";
      return Path.GetTempPath() + @"\" + RootTmpFolderName + @"\" + sub;
    }

    public static void RemoveTempFolder(bool force) {
      var path = TempFolderPath(string.Empty);
      if (Directory.Exists(path)) {
        if (force || Directory.GetDirectories(path).Length == 0) {
          Directory.Delete(path, true);
        }
      }
    }
  }
}
