/*
 * A phone family as one "[Family <id>]" section of Products.txt describes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;

namespace Exodus.Connector
{
    internal class PhoneFamily : PhoneFamilyBase
    {
        private readonly int _id;
        private readonly IDictionary<string, string> _values;

        public PhoneFamily(int id, IDictionary<string, string> values)
        {
            _id = id;
            _values = values;
        }

        public override int FamilyID { get { return _id; } }

        public override Guid FGuid
        {
            get
            {
                Guid guid;
                return Guid.TryParse(Text("FGuid"), out guid) ? guid : Guid.Empty;
            }
        }

        public override string Name { get { return Text("Name"); } }
        public override string ShortName { get { return Text("ShortName"); } }
        public override string[] Nicknames
        {
            get { return Text("Nicknames").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray(); }
        }
        public override string TableName { get { return Text("TableName"); } }
        public override ShowIn ShowIn { get { return (ShowIn)Int("ShowIn"); } }
        public override bool EraseSupported { get { return Int("EraseSupported") == 1; } }
        public override bool UploadAppSupported { get { return Int("UploadAppSupported") == 1; } }
        public override bool MemoryDumpSupported { get { return Int("MemoryDumpSupported") == 1; } }
        public override bool FileDumpSupported { get { return Int("FileDumpSupported") == 1; } }
        public override bool ExtractPasswordsSupported { get { return Int("ExtractPasswordsSupported") == 1; } }

        public override string ToString()
        {
            return Name;
        }

        private string Text(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : string.Empty;
        }

        private int Int(string key)
        {
            int value;
            return int.TryParse(Text(key), out value) ? value : 0;
        }
    }
}
