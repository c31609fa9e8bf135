/*
 * One model section of Products.txt as read: its key/values, and the few that DataSource looks
 * models up by.
 */
using System.Collections.Generic;

namespace Exodus.Connector
{
    internal class ProductRecord
    {
        public ProductRecord(IDictionary<string, string> values, int index)
        {
            Values = values;
            Index = index;
        }

        public IDictionary<string, string> Values { get; private set; }
        public int Index { get; private set; }

        public int FamilyId { get { return Int("Family"); } }
        public int AutoPk { get { return Int("Auto_PK"); } }
        public string RawName { get { return Text("Name"); } }

        private string Text(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        private int Int(string key)
        {
            int value;
            return int.TryParse(Text(key), out value) ? value : -1;
        }
    }
}
