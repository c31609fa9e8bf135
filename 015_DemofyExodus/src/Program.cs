/*
 * Entry point that applies a customer override file to an installed application's .config file.
 * When the override file exists, Main loads it through Customer and rebuilds the application
 * folder from the arguments. For each feature it then writes either the URI and an enabled flag or
 * empty values and a disabled flag, and saves that feature's proxy settings through Proxy. Any
 * exception stops the run and is shown in a dialog.
 */
namespace DemofyExodus
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.XPath;

    internal class Program
    {
        #region Fields

        private const string FILE_PATH = @"C:\temp\DemoOverrides.xml";

        #endregion Fields

        #region Private Methods

        private static void Main(string[] args)
        {
            try
            {
                // With no override file the program exits without touching the config file.
                if (File.Exists(FILE_PATH))
                {
                    var customer = new Customer();
                    customer.Load(FILE_PATH);
                    // Arguments are joined with single spaces, so a folder path split by the shell
                    // is put back together: "C:\My" and "App" give "C:\My App".
                    var appFolder = CombineArgs(args);
                    if (customer.SoftwareUpdaterMode != Customer.Mode.Disabled)
                    {
                        UpdateConfigFile(appFolder, "UpdateManifestUri", customer.SoftwareUpdaterUri);
                        UpdateConfigFile(appFolder, "AllowFeature_SoftwareUpdate", "True");
                    }
                    else
                    {
                        // A disabled mode leaves the URI null, so an empty string is written here
                        // instead, because UpdateConfigFile refuses null.
                        UpdateConfigFile(appFolder, "UpdateManifestUri", "");
                        UpdateConfigFile(appFolder, "AllowFeature_SoftwareUpdate", "False");
                        ShowWarning("Software update diabled");
                        // Clearing before saving gives a disabled feature UseProxy False and empty
                        // proxy settings in the config file.
                        customer.SoftwareUpdaterProxy.Clear();
                    }
                    customer.SoftwareUpdaterProxy.SaveToConfigFile(Path.Combine(appFolder, @"Exodus.ZalvetorTouch.exe.config"));

                    if (customer.UrsMode != Customer.Mode.Disabled)
                    {
                        UpdateConfigFile(appFolder, "StatisticsServerName", customer.UrsUri);
                        UpdateConfigFile(appFolder, "AllowFeature_Urs", "True");
                    }
                    else
                    {
                        UpdateConfigFile(appFolder, "StatisticsServerName", "");
                        UpdateConfigFile(appFolder, "AllowFeature_Urs", "False");
                        ShowWarning("URS Disabled");
                        customer.UrsProxy.Clear();
                    }
                    customer.UrsProxy.SaveToConfigFile(Path.Combine(appFolder, @"Exodus.ZalvetorTouch.exe.config"));
                }
            }
            catch (Exception exc)
            {
                var dlg = new ThreadExceptionDialog(exc);
                dlg.ShowDialog();
            }
        }

        private static void ShowWarning(string message)
        {
            MessageBox.Show(message, "Demofier Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static void ShowError(string message)
        {
            MessageBox.Show(message, "Demofier Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static string CombineArgs(string[] args)
        {
            var sb = new StringBuilder();

            foreach (var arg in args)
            {
                sb.Append(arg);
                sb.Append(" ");
            }

            //Remove last space
            var res = sb.ToString();
            return res.Substring(0, res.Length - 1);
        }

        /// <summary>
        /// Each call loads, edits and saves the config file on its own, so values written by
        /// earlier calls are kept. A null value, a value that is not a well-formed URI, or a
        /// missing setting shows an error, calls Trace.Fail and returns without writing, and Main
        /// then goes on to its next step.
        /// </summary>
        private static void UpdateConfigFile(string appFolder, string key, string value)
        {
            if (value == null)
            {
                ShowError("value for key " + key + " is null");
                Trace.Fail("Failed");
                return;
            }

            if (!Uri.IsWellFormedUriString(value, UriKind.RelativeOrAbsolute))
            {
                ShowError("value for key" + key + " is not valid uri");
                Trace.Fail("Failed");
                return;
            }

            var configFilePath = Path.Combine(appFolder, @"Exodus.ZalvetorTouch.exe.config");
            var configFile = XElement.Load(configFilePath);

            // Matches a setting element anywhere in the file by its name attribute; the text of
            // its value child is replaced.
            var configXPath = "//setting[@name='" + key + "']";
            var uriSettingElm = configFile.XPathSelectElement(configXPath);
            if (uriSettingElm == null)
            {
                ShowError("Cant find " + key + " element in config file");
                Trace.Fail("Failed");
                return;
            }

            var elmValue = uriSettingElm.XPathSelectElement("value");
            elmValue.Value = value;
            configFile.Save(configFilePath);
        }

        #endregion Private Methods
    }
}
