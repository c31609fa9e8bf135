/*
 * Describes an implementator by name, dump method text and numeric string, module class and cable
 * names. Equality and hashing use only Name and DumpMethodStr. The helper methods turn
 * DumpMethodStr, or the last character of Name, into an integer.
 */
using System.Xml.Serialization;

namespace Exodus.Types
{
    public class ImplementatorInfo : IIdable
    {
        public string Name { get; set; }

        public string NameValue { get; set; }

        /// <summary>
        /// text representation of the enum value for backwards compatibility
        /// </summary>
        public string DumpMethodName { get; set; }

        /// <summary>
        /// string int representation of the enum value
        /// </summary>
        public string DumpMethodStr { get; set; }

        public string ModuleClass { get; set; }

        public string ModuleClassValue { get; set; }

        public int? ZipAllowed { get; set; }

        public string USBCableName { get; set; }

        public string SerialCableName { get; set; }

        public bool RequiresZalvetorHw { get; set; }

        public bool NoConnectCheck { get; set; }

        public override string ToString()
        {
            return DumpMethodName;
        }

        public override bool Equals(object obj)
        {
            ImplementatorInfo other = obj as ImplementatorInfo;
            if (other == null)
            {
                return false;
            }

            // Two instances with the same Name and DumpMethodStr are equal even if their other
            // fields differ.
            return Name == other.Name && DumpMethodStr == other.DumpMethodStr;
        }

        public override int GetHashCode()
        {
            return (Name == null ? 0 : Name.GetHashCode()) ^ (DumpMethodStr == null ? 0 : DumpMethodStr.GetHashCode());
        }

        /// <summary>
        /// Parses DumpMethodStr, returning int.MinValue when the value is null or not a number; for
        /// example, "12" gives 12.
        /// </summary>
        public int GetIntID()
        {
            int impIDInt = int.MinValue;
            if (!int.TryParse(DumpMethodStr, out impIDInt))
            {
                // TryParse writes 0 on failure, so this reset keeps a failed parse from reading as
                // id 0.
                impIDInt = int.MinValue;
            }
            return impIDInt;
        }
        public int GetIntKey()
        {
            return GetIntID();
        }

        /// <summary>
        /// Only the last character is parsed: "Imp3" gives 3, "Imp12" gives 2, and "Imp" gives
        /// null.
        /// </summary>
        public int? GetImplementatorID()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }

            string impIDStr = "";
            impIDStr += Name[Name.Length - 1];

            int impIDInt;
            if (int.TryParse(impIDStr, out impIDInt))
            {
                return impIDInt;
            }

            return null;
        }
    }
}
