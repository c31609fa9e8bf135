/*
 * Extracts the application version from an update version string by parsing the text before the
 * first comma and caching the result. Parse failures are logged and yield null instead of
 * throwing.
 */
using System;
using Exodus.Core.Update.API;
using log4net;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class UpdateVersionProviderApp : IVersionProviderApp
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdateVersionProviderApp));

        private readonly string _updateVersionString;
        private Version _appVersion;

        public UpdateVersionProviderApp(string updateVersionString)
        {
            _updateVersionString = updateVersionString;            
        }

        public Version GetAppVersion()
        {
            // A null, empty or one-character string skips parsing and returns null; because only a
            // successful parse is cached, a failing string is re-parsed and re-logged on every
            // call.
            if (_appVersion == null && !string.IsNullOrEmpty(_updateVersionString) && _updateVersionString.Length > 1)
            {
                string[] tokens = _updateVersionString.Split(new[] { ',' });
                if (tokens.Length > 0)
                {
                    // For example "2.3.1,phone support5" gives tokens[0] "2.3.1" and the version
                    // 2.3.1.
                    string appVersionString = tokens[0];
                    try
                    {
                        _appVersion = new Version(appVersionString);
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        HandleException(ex);
                    }
                    catch (ArgumentException ex)
                    {
                        HandleException(ex);
                    }
                    catch (FormatException ex)
                    {
                        HandleException(ex);
                    }
                    catch (OverflowException ex)
                    {
                        HandleException(ex);
                    }
                }
            }

            return _appVersion;
        }

        private void HandleException(Exception ex)
        {
            _log.ErrorFormat("Error creating appVersion from updateVersionString='{0}'. Exception: {1}",
                             _updateVersionString, ex);
        }
    }
}
