/*
 * Accepts a manifest only when UpdateManifest.Verify succeeds with the configured public key; any
 * exception during verification is logged and treated as a failed check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using log4net;

namespace Exodus.Core.Update.Validators
{
    public class SignatureValidator : IUpdateValidator
    {
        private string _publicRSAKey;
        /// <summary>
        /// Logs under the WebUpdateWatcher logger name, so its messages appear alongside the
        /// watcher's.
        /// </summary>
        private ILog _log = LogManager.GetLogger("WebUpdateWatcher");
        public SignatureValidator(string publicRSAKey)
        {
            _publicRSAKey = publicRSAKey;
        }

        public bool IsValid(UpdateManifest update)
        {
            try
            {
                // A format error in the key or signature gets its own log message; every other
                // exception is logged generically, and both fall through to return false.
                return update.Verify(_publicRSAKey);
            }
            catch (System.FormatException ex)
            {
                _log.Error("Invalid signature format", ex);
            }
            catch (System.Exception ex)
            {
                _log.Error("Error verifying signature", ex);
            }
            
            return false;
        }

        private string GetContentString(string[] Blacklist, string[] Whitelist)
        {

            var sb = new StringBuilder();
            sb.Append(Whitelist != null);
            sb.Append(Blacklist != null);

            if (Whitelist != null)
            {
                List<string> whitelist = new List<string>(Whitelist);
                whitelist.Sort();
                foreach (var item in whitelist)
                {
                    sb.Append(item);
                }
            }
            if (Blacklist != null)
            {
                List<string> blacklist = new List<string>(Blacklist);
                blacklist.Sort();
                foreach (var item in blacklist)
                {
                    sb.Append(item);
                }
            }
            return sb.ToString();
        }
    }
}
