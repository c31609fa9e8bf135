/*
 * A UI state that chooses the connection link for one side. On entry it passes through without UI
 * if a link is already set, or auto-selects when exactly one link remains after filtering.
 * Otherwise it waits for the UI to call SelectLink. GetLinks starts from the side's model links,
 * removing Bluetooth links when the configured stack is BlueSoleil and serial links when serial is
 * disabled. Backing out clears the side's link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Exodus.Core.Properties;
using Exodus.Types;
using BluetoothStackImplementation = Exodus.Types.BluetoothStackImplementation;

namespace Exodus.Core.States
{
    public class StateSelectLinkStandAlone : StateWithUi
    {
        public static readonly Trigger LinkSelectedStandAlone = new Trigger("StateSelectLinkStandAlone.LinkSelected");
        private readonly Side m_side;

        public Side Side
        {
            get { return m_side; }
        }

        public StateSelectLinkStandAlone(StateConstructionData stateConstructionData, Side side)
            : base(stateConstructionData)
        {
            m_side = side;
        }

        /// <summary>
        /// Example: a model with a BluetoothZalvetor link, a Serial link and one other link, under
        /// BlueSoleil with serial enabled, yields two links, so OnStateEntry leaves the UI shown.
        /// </summary>
        public virtual LinkInfo[] GetLinks()
        {
            TransferSideSetup side = Context.TransferSetup.GetSide(m_side);
            IPhoneModel model = side.Model;
            LinkInfo[] supportedFastLinks = model.Links;
            Trace.Assert(supportedFastLinks.Length > 0, "No links defined for model " + model.Name);
            var settings = Context.Settings;
            if (settings.BluetoothStackImplementation == BluetoothStackImplementation.BlueSoleil)
            {
                mLog.Info("Bluetooth link disabled in configuration. Check BluetoothStackImplementation value in exe.config");
                List<LinkInfo> btLinkRemoved = supportedFastLinks.Where((LinkInfo link) => link.LinkType != LinkType.BluetoothZalvetor).ToList();
                Trace.Assert(btLinkRemoved.Count > 0, string.Format("model {0} contains ONLY BT links, but BT is disabled", model.Name));
                supportedFastLinks = btLinkRemoved.ToArray();
            }
            if (!settings.EnableSerialLink)
            {
                List<LinkInfo> serialLinkRemoved = supportedFastLinks.Where((LinkInfo link) => link.LinkType != LinkType.Serial).ToList();
                Trace.Assert(serialLinkRemoved.Count > 0, string.Format("model {0} contains ONLY serial links, but serial is disabled", model.Name));
                supportedFastLinks = serialLinkRemoved.ToArray();
            }
            return supportedFastLinks;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // A link counts as set only when both the side's Link type and the model's
            // SelectedLink are neither Unknown nor NotApplicable.
            if (LinkAlreadySet())
            {
                SetNotRequiresUiAndFire(LinkSelectedStandAlone);
                return;
            }

            // if there is only one supported link choose it
            LinkInfo[] links = GetLinks();
            // Zero or several links keep the UI. Exactly one is applied with fireTrigger false,
            // since the trigger is passed to the following call instead.
            if (links.Length != 1)
            {
                return;
            }
            SelectLink(links[0], false);
            SetNotRequiresUiAndFire(LinkSelectedStandAlone);
        }

        private bool LinkAlreadySet()
        {
            TransferSideSetup source = Context.TransferSetup.GetSide(m_side);
            bool shouldReturn = source.Link.LinkType != LinkType.Unknown && source.Link.LinkType != LinkType.NotApplicable
                                && source.Model.SelectedLink != LinkType.Unknown
                                && source.Model.SelectedLink != LinkType.NotApplicable;
            return (shouldReturn);
        }

        public override void OnStateExit()
        {
            base.OnStateExit();

            // Going back resets only the side's Link to LinkInfo.None; the model's SelectedLink
            // keeps its value.
            if (Context.BackPressed)
            {
                Context.TransferSetup.GetSide(m_side).Link = LinkInfo.None;
            }
        }

        /// <summary>
        /// Entry point for the UI: stores the link and fires LinkSelectedStandAlone.
        /// </summary>
        public void SelectLink(LinkInfo selectedLink)
        {
            SelectLink(selectedLink, true);
        }

        private void SelectLink(LinkInfo selectedLink, bool fireTrigger)
        {
            TransferSideSetup selectedSide = Context.TransferSetup.GetSide(m_side);

            // Both the side's Link and the model's SelectedLink are written, the same two values
            // LinkAlreadySet checks.
            selectedSide.Link = selectedLink;
            selectedSide.Model.SelectedLink = selectedLink.LinkType;

            mLog.Info("Select link (stand alone)" + selectedLink.CableName +
                      (selectedLink.TipName == null ? String.Empty : "/" + selectedLink.TipName));

            if (fireTrigger)
            {
                Fire(LinkSelectedStandAlone);
            }
        }
    }
}
