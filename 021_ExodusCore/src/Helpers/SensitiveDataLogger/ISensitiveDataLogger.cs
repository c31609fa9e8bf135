/*
 * Internal logging contract with debug and error methods, each taking a message plus a params
 * argument array.
 */
namespace Exodus.Core.Helpers.SensitiveDataLogger
{
	internal interface ISensitiveDataLogger
	{
		void LogDebug(string debugMsg, params object[] agrs);
		void LogError(string msg, params object[] agrs);
	}
}
