/*
 * Gathers a text report about the device and the host installation. It first switches the device
 * to normal mode. It then runs four NCSD queries in order, adding one labelled line for each.
 * Finally it adds one line per file under the current directory tree, with that file's version and
 * debug flag. The lines are joined with newlines, written to trace output and returned.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.IO;

    [Wp8Contract]
    public class GetDeviceDiagnosticDataActivity : Activity.Activity<string>
    {
        [Dependency]
        internal IActionContext ActionContext;

        protected override string ExecuteCore()
        {
            List<string> queryInformation = new List<string>();

            ActionContext.Execute(new ModeChange.SwitchToNormalModeActivity(), CancellationToken);

            var queryTypeDesignator = new ReadTypeDesignatorQuery();
            ActionContext.Execute(queryTypeDesignator, CancellationToken);
            queryInformation.Add("Type: " + queryTypeDesignator.Result);

            var queryProductCode = new ReadProductCodeQuery();
            ActionContext.Execute(queryProductCode, CancellationToken);
            queryInformation.Add("Code: " + queryProductCode.Result);

            var querySwVersion = new ReadSwVersionQuery();
            ActionContext.Execute(querySwVersion, CancellationToken);
            queryInformation.Add("Sw ver: " + querySwVersion.Result);

            var queryNcsdVersion = new ReadNcsdVersionQuery();
            ActionContext.Execute(queryNcsdVersion, CancellationToken);
            queryInformation.Add("NCSd ver: " + queryNcsdVersion.Result);

            // Searches every subdirectory of the process's working directory. FileVersionInfo is
            // read twice per file, once for the version and once for IsDebug.
            queryInformation.AddRange(Directory.GetFiles(Directory.GetCurrentDirectory(), "*", SearchOption.AllDirectories).Select(
                   (file) => string.Format("File: {0} {1} {2}", file, FileVersionInfo.GetVersionInfo(file).FileVersion, FileVersionInfo.GetVersionInfo(file).IsDebug)));

            string result = string.Join(Environment.NewLine, queryInformation);

            Trace.WriteLine(result);

            return result;
        }
    }
}
