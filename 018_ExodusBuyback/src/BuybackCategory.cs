using System;

namespace Exodus.Buyback
{
    public class BuybackCategory
    {
        public readonly int Id;
        public readonly string Name;

        public BuybackCategory(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public override string ToString()
        {
            return String.Format("{0},{1}", Id, Name);
        }
    }
}
