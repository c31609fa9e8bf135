/*
 * Chooses the connection link for one side of the transfer. GetLinks takes the model's links and
 * drops Bluetooth and serial ones when the settings turn them off. On entry the state picks a link
 * itself when only one is left, or for the source side in retail mode; otherwise it waits for the
 * UI to call SelectLink. Leaving through Back clears the saved link.
 */
using Exodus.Core.Helpers;
using Exodus.Types;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Exodus.Core.States
{
    public class StateSelectLink : StateWithUi
    {
        public static readonly Trigger LinkSelected = new Trigger("StateSelectLink.LinkSelected");

        public StateSelectLink(StateConstructionData stateConstructionData, Side side)
            : base(stateConstructionData)
        {
            Side = side;
        }

        public Side Side
        { get; private set; }

        public virtual LinkInfo[] GetLinks()
        {
            var setupPhone = Context.TransferSetup.GetSide(Side).Model;
            LinkInfo[] links = setupPhone.Links;

            Trace.Assert(links.Length > 0, "No links defined for model " + setupPhone.Name);

            // Each filter keeps the links not of the excluded type, so for a model with one
            // Bluetooth link, one COM link and one link of another type, turning both off leaves
            // only the third.
            var settings = Context.Settings;
            if (settings.BluetoothStackImplementation == BluetoothStackImplementation.NotImplemented)
            {
                mLog.Info("Bluetooth link disabled in configuration. Check BluetoothStackImplementation value in exe.config");
                // BT Not allowed
                List<LinkInfo> LinksWithoutBT = links.Where(link => link.LinkType != LinkType.BlueTooth).ToList();
                Trace.Assert(LinksWithoutBT.Count > 0, string.Format("model {0} contains ONLY BT links, but BT is disabled", setupPhone.Name));
                links = LinksWithoutBT.ToArray();
            }
            if (!settings.EnableSerialLink)
            {
                // serial not allowed
                List<LinkInfo> LinksWithoutSerial = links.Where(link => link.LinkType != LinkType.COM).ToList();
                Trace.Assert(LinksWithoutSerial.Count > 0, string.Format("model {0} contains ONLY serial links, but serial is disabled", setupPhone.Name));
                links = LinksWithoutSerial.ToArray();
            }
            return links;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            var links = GetLinks();
            // A single link needs no choice: it is saved and the trigger fires with the UI marked
            // as not required.
            if (links.Length == 1)
            {
                LinkInfo theLink = links[0];
                SaveSelectedLink(theLink);
                SetNotRequiresUiAndFire(LinkSelected);
            }
            else
            {
                // In retail mode the source model's default link is used even when several are
                // available; the filtered list is not consulted here.
                if (Side == Side.Source && Context.ContentMemoryLinkMappingController.IsRetailTB)
                {
                    LinkInfo theLink = Context.TransferSetup.Source.Model.DefaultLink;
                    SaveSelectedLink(theLink);
                    SetNotRequiresUiAndFire(LinkSelected);
                }
            }
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            // Clearing the link on Back means that re-entering starts with no saved choice for
            // this side.
            if (Context.BackPressed)
            {
                Context.TransferSetup.GetSide(Side).Link = LinkInfo.None;
            }
        }

        public void SelectLink(LinkInfo selectedLink)
        {
            SaveSelectedLink(selectedLink);
            Fire(LinkSelected);
        }

        private void SaveSelectedLink(LinkInfo selectedLink)
        {
            Context.TransferSetup.GetSide(Side).SaveSelectedLink(selectedLink);
        }
    }
}
