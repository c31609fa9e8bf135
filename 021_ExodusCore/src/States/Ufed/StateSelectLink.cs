/*
 * UFED version of link choice that repeats the base filtering with one extra rule: on Genesis
 * hardware, the Bluetooth state reported by the device also decides whether Bluetooth links are
 * offered.
 */
using Exodus.Core.Helpers;
using Exodus.Types;
using GenesisAlteraLib;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Exodus.Core.States.Ufed
{
    public class StateSelectLink : Core.States.StateSelectLink
    {
        /// <summary>
        /// Its own copy of the side passed to the base, which GetLinks uses to find the model.
        /// </summary>
        private readonly Side _side;

        public StateSelectLink(StateConstructionData stateConstructionData, Side side)
            : base(stateConstructionData, side)
        {
            _side = side;
        }

        public override LinkInfo[] GetLinks()
        {
            var setupPhone = Context.TransferSetup.GetSide(_side).Model;
            LinkInfo[] links = setupPhone.Links;

            Trace.Assert(links.Length > 0, "No links defined for model " + setupPhone.Name);

            // Bluetooth starts as allowed and either check below can turn it off; the
            // configuration check turns it off even when the Genesis check reports it enabled.
            bool bluetoothEnabled = true;
            var settings = Context.Settings;
            if (HardwareDescriptor.HardwareType == HardwareType.Genesis)
                // Check Genesis bluetooth
                bluetoothEnabled = GenesisAltera.GetBluetoothEnabled();
            if (settings.BluetoothStackImplementation == BluetoothStackImplementation.NotImplemented)
            {
                mLog.Info("Bluetooth link disabled in configuration. Check BluetoothStackImplementation value in exe.config");
                bluetoothEnabled = false;
            }

            if (!bluetoothEnabled)
            {
                // BT Not allowed
                List<LinkInfo> LinksWithoutBT = links.Where(link => link.LinkType != LinkType.BlueTooth).ToList();
                Trace.Assert(LinksWithoutBT.Count > 0, string.Format("model {0} contains ONLY BT links, but BT is disabled", setupPhone.Name));
                links = LinksWithoutBT.ToArray();
            }
            // Serial links are removed independently, so a model with only Bluetooth and COM
            // links, with both turned off, ends with an empty array.
            if (!settings.EnableSerialLink)
            {
                // serial not allowed
                List<LinkInfo> LinksWithoutSerial = links.Where(link => link.LinkType != LinkType.COM).ToList();
                Trace.Assert(LinksWithoutSerial.Count > 0, string.Format("model {0} contains ONLY serial links, but serial is disabled", setupPhone.Name));
                links = LinksWithoutSerial.ToArray();
            }
            return links;
        }
    }
}
