/*
 * The parts that page captions are built from: the name of the transfer type, of the side, of
 * the chosen family and operator, of a phone data location, and the vendor and model.
 */
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Properties;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.Core.Helpers.Controls
{
    public static class CaptionHelper
    {
        /// <summary>The display name of the transfer type; its own enum name where no text is given.</summary>
        public static string GetTransferTypeName(TransferType transferType)
        {
            string name = transferType.FirstName();
            return Lookup("TransferType_" + name, name);
        }

        public static string GetPageCaptionSide(Side side)
        {
            switch (side)
            {
                case Side.Source:
                    return Lookup("Side_Source", "Source");
                case Side.Target:
                    return Lookup("Side_Target", "Target");
                default:
                    return side.ToString();
            }
        }

        public static string GetFamilyCaption(StateSelectOperator.OperatorDescriptor currentOperator)
        {
            return GetFamilyCaption(null, currentOperator);
        }

        /// <summary>The family's name, followed by the operator's when one was chosen: "Nokia - Vodafone".</summary>
        public static string GetFamilyCaption(IPhoneFamily family, StateSelectOperator.OperatorDescriptor currentOperator)
        {
            var parts = new[] { family == null ? null : family.Name, currentOperator == null ? null : currentOperator.DisplayName };
            return string.Join(" - ", parts.Where(part => !string.IsNullOrEmpty(part)));
        }

        /// <summary>The name of the kind of location (removable drive, local drive, this computer, web...).</summary>
        public static string GetCaption(PhoneDataLocation phoneDataLocation)
        {
            return Lookup("PhoneDataLocation_" + phoneDataLocation.GetType().Name, phoneDataLocation.RootPath);
        }

        public static void AddVendorModel(IList<string> captionParts, TransferSetup transferSetup)
        {
            var source = transferSetup.Source;
            if (source == null)
            {
                return;
            }
            if (source.Family != null)
            {
                captionParts.Add(source.Family.Name);
            }
            if (source.Model != null)
            {
                captionParts.Add(source.Model.Name);
            }
        }

        public static void AddVendorModelTransferType(IList<string> captionParts, TransferSetup transferSetup)
        {
            AddVendorModel(captionParts, transferSetup);
            if (transferSetup.TransferType != TransferType.None)
            {
                captionParts.Add(GetTransferTypeName(transferSetup.TransferType));
            }
        }

        private static string Lookup(string key, string fallback)
        {
            return Strings.ResourceManager.GetString(key, Strings.Culture) ?? fallback;
        }
    }
}
