using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Helpers;
using Exodus.Types;
using System.ServiceModel;

namespace Exodus.Core.States
{
    public class StateSelectImplementator : SelectDeviceSubstateBase
    {
        public static readonly Trigger ImplementatorSelected = new Trigger("StateSelectImplementator" + "." + "ImplementatorSelected");

        public StateSelectImplementator(SelectDeviceSubstateBaseCreationData creationData) : base(creationData) { }

        public IList<ImplementatorInfo> GetImplementatorsInfo()
        {
            var transferSetup = Context.TransferSetup;
            var model = transferSetup.GetSide(Side).Model;

            switch (transferSetup.TransferType)
            {
                case TransferType.MemoryDump:
                    return model.MemoryDumpImplInfo;
                case TransferType.FileDump:
                    return model.FileDumpImplInfo;
                case TransferType.ExtractPasswords:
                    return model.ExtractPasswordsImplInfo;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnSubstateEntry()
        {
            base.OnSubstateEntry();

            var implementatorsInfo = GetImplementatorsInfo();
            if (implementatorsInfo.Count == 1)
            {
                // Even if settings are at default, the first time application runs if only one Implementator exists
                // for current PhoneModel, then that one should be selected.
                SelectImplementator(implementatorsInfo[0], false);
                SetNotRequiresUiAndFire(ImplementatorSelected);
            }
        }

        protected override void OnSubstateExit()
        {
            base.OnSubstateExit();

            // Nullify the Implementator only when going back from state.
            if (Context.BackPressed)
            {
                Context.TransferSetup.GetSide(Side).DumpImplementator = null;
            }
        }

        public void SelectImplementator(ImplementatorInfo implementatorInfo)
        {
            SelectImplementator(implementatorInfo, true);
        }

        public void SelectImplementator(ImplementatorInfo implementatorInfo, bool shouldFire)
        {
            // This Implementator needs a different USB cable than the current. Update the selected USB cable in Settings.

            var transferSideSetup = Context.TransferSetup.GetSide(Side);
            transferSideSetup.DumpImplementator = implementatorInfo;
            mLog.Info("Select implementator" + implementatorInfo.Name);
            // Update the selected cable used by the selected Implementator only in case the selected Link type is that cable type.
            // If a different Cable type selected then the Implementator cable name is not relevant.
            if (LinkType.USB == transferSideSetup.Link.LinkType)
            {
                if (transferSideSetup.Link.CableName != implementatorInfo.USBCableName)
                {
                    transferSideSetup.SetCableName(implementatorInfo.USBCableName);
                    var cableTipInfo = CableNameMapping.Map(LinkType.USB, implementatorInfo.USBCableName);
                    if (cableTipInfo == null)
                    {
                        transferSideSetup.Link = new LinkInfo(LinkType.USB, transferSideSetup.Link.Implementator,
                                                              implementatorInfo.USBCableName, null, null);
                    }
                    else
                    {
                        transferSideSetup.SetCableTip(cableTipInfo);
                    }
                }
            }
            else if (LinkType.Serial == transferSideSetup.Link.LinkType)
            {
                if (transferSideSetup.Link.CableName != implementatorInfo.SerialCableName)
                {
                    transferSideSetup.SetCableName(implementatorInfo.SerialCableName);
                    transferSideSetup.SetCableTip(CableNameMapping.Map(LinkType.Serial, implementatorInfo.SerialCableName));
                }
            }

            if (shouldFire)
            {
                Fire(ImplementatorSelected);
            }
        }
    }


}
