/*
 * Declares a cache and a source for statistic values addressed by three StatIndex keys.
 * StatisticsSourceType has the same signature as GetStatValue, so a cache's method can be assigned
 * as a source.
 */
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.Helpers.StatisticsCaching
{
    public interface IStatisticsCache
    {
        string GetStatValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3);
    }

    public delegate string StatisticsSourceType(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3);

    public interface IStatisticsSourceProvider
    {
        StatisticsSourceType StatisticsSource { get; }
        bool SelectContentType(StatIndex contentType, TransferSetup transferSetup);
    }
}
