/*
 * Texts that the settings' About tabs and the time estimates show.
 */
using System;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Helpers
{
    public static class FormatHelpers
    {
        /// <summary>
        /// The installed version and the program's build time, on two lines or on one.
        /// </summary>
        public static string FormatAboutVersion(VersionDescriptor installedVersion, DateTime buildTime, bool twoLines)
        {
            return string.Format("{0}{1}({2:yyyy-MM-dd HH:mm})", installedVersion, twoLines ? Environment.NewLine : " ", buildTime);
        }

        /// <summary>
        /// An estimated duration as minutes ("7"), or hours and minutes ("1:05") once it reaches an
        /// hour or when hours are asked for, with ":ss" when seconds are asked for. Empty for a
        /// duration that is not positive, which the callers show as unavailable.
        /// </summary>
        public static string GetEstimatedTimeAsString(TimeSpan timespan, bool withSeconds = false, bool withHours = false)
        {
            if (timespan <= TimeSpan.Zero)
            {
                return string.Empty;
            }

            var hours = (int)timespan.TotalHours;
            var text = (withHours || hours > 0)
                ? string.Format("{0}:{1:00}", hours, timespan.Minutes)
                : timespan.Minutes.ToString();
            return withSeconds ? string.Format("{0}:{1:00}", text, timespan.Seconds) : text;
        }
    }
}
