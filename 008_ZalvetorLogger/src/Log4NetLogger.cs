using System;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace Zalvetor.Logger
{
	internal class Log4NetLogger : ILogger
	{
		private ILog _log;

		internal Log4NetLogger(string name)
		{
			_log = LoggerService.GetLoggerInternal(name);
		}

		#region ILogger Members
		void ILogger.WriteFatal(Exception ex)
		{
			LoggerService.WriteFatal(_log, ex);
		}

		void ILogger.WriteFatal(string message, params object[] args)
		{
			LoggerService.WriteFatal(_log, message, args);
		}

		void ILogger.WriteError(Exception ex)
		{
			LoggerService.WriteError(_log, ex);
		}

		void ILogger.WriteError(string message, params object[] args)
		{
			LoggerService.WriteError(_log, message, args);
		}

		void ILogger.WriteWarning(string message, params object[] args)
		{
			LoggerService.WriteWarning(_log, message, args);
		}

		void ILogger.WriteInfo(string message, params object[] args)
		{
			LoggerService.WriteInfo(_log, message, args);
		}

		void ILogger.WriteDebug(string message, params object[] args)
		{
			LoggerService.WriteDebug(_log, message, args);
		}

		void ILogger.Write(LogLevel level, string message, params object[] args)
		{
			LoggerService.Write(_log, level, message, args);
		}

		void ILogger.Write(LogLevel level, Exception ex)
		{
			LoggerService.Write(_log, level, ex);
		}
		#endregion
	}
}
