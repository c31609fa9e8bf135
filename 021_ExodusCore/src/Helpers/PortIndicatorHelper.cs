/*
 * Builds an array holding every IndicatedPort enum value, in the order Enum.GetValues returns
 * them, which is sorted by underlying value.
 */
using System;
using Exodus.Core.PortIndication;

namespace Exodus.Core.Helpers
{
    public class PortIndicatorHelper
    {
        public static IndicatedPort[] GetAllIndicatedPorts()
        {
            IndicatedPort[] filterToLookFor = null;

            Array portEntries = Enum.GetValues(typeof(IndicatedPort));
            filterToLookFor = new IndicatedPort[portEntries.Length];

            for (int entry = 0; entry < portEntries.Length; entry++)
            {
                filterToLookFor[entry] = (IndicatedPort)portEntries.GetValue(entry);
            }

            return filterToLookFor;
        }

    }
}
