/*
 * The three indexes that name one statistics value of a transaction.
 */
using System;
using Exodus.Types;

namespace Exodus.Connector
{
    public struct StatKey : IEquatable<StatKey>
    {
        public readonly StatIndex Index1;
        public readonly StatIndex Index2;
        public readonly StatIndex Index3;

        public StatKey(StatIndex index1, StatIndex index2, StatIndex index3)
        {
            Index1 = index1;
            Index2 = index2;
            Index3 = index3;
        }

        public bool Equals(StatKey other)
        {
            return Index1 == other.Index1 && Index2 == other.Index2 && Index3 == other.Index3;
        }

        public override bool Equals(object obj)
        {
            return obj is StatKey && Equals((StatKey)obj);
        }

        public override int GetHashCode()
        {
            return ((int)Index1 * 397 ^ (int)Index2) * 397 ^ (int)Index3;
        }
    }
}
