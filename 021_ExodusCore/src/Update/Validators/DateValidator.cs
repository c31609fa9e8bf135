/*
 * Accepts a manifest only if its date is strictly earlier than the license expiration date, so a
 * release dated at that exact moment is rejected.
 */
using System;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Validators
{
    public class DateValidator : IUpdateValidator
    {
        private DateTime _licenseExpirationDate;

        public DateValidator(DateTime licenseExpirationDate)
        {
            _licenseExpirationDate = licenseExpirationDate;
        }

        public bool IsValid(UpdateManifest update)
        {
            return update.Date < _licenseExpirationDate;
        }
    }
}
