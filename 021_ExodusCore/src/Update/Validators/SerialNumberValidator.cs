/*
 * Accepts or rejects a manifest by this unit's serial, matched case-insensitively against the
 * manifest's whitelist and blacklist.
 */
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Validators
{
    public class SerialNumberValidator : IUpdateValidator
    {
        private string _unitSerial;
        /// <summary>
        /// Compares by lower-cased text and hashes the same way, so strings that compare equal get
        /// equal hash codes.
        /// </summary>
        private class SerialComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return x.ToLower().Equals(y.ToLower());
            }

            public int GetHashCode(string obj)
            {
                return obj.ToLower().GetHashCode();
            }
        }

        public SerialNumberValidator(string unitSerial)
        {
            _unitSerial = unitSerial;
        }

        public bool IsValid(UpdateManifest update)
        {
            var comparer = new SerialComparer();

            var isWhiteListed = update.Whitelist != null && update.Whitelist.Contains(_unitSerial, comparer);
            var isBlackListed = update.Blacklist != null && update.Blacklist.Contains(_unitSerial, comparer);
            
            // Precedence: a whitelisted unit is accepted even if it is also blacklisted, and a
            // blacklisted unit is rejected. Once a whitelist exists, even an empty one, every
            // unlisted unit is rejected.
            if (isWhiteListed)
            {
                return true;
            }
            if (isBlackListed)
            {
                return false;
            }
            if (update.Whitelist != null)
            {
                return false;
            }

            return true;
        }
    }
}
