using System;

namespace Zalvetor.Logger
{
	public enum LogLevel
	{
		Debug = 0, Info, Warning, Error, Fatal, Trace
	}

	public interface ILogger
	{
		void WriteFatal(Exception ex);
		void WriteFatal(string message, params object[] args);
		void WriteError(Exception ex);
		void WriteError(string message, params object[] args);
		void WriteWarning(string message, params object[] args);
		void WriteInfo(string message, params object[] args);
		void WriteDebug(string message, params object[] args);
		void Write(LogLevel level, string message, params object[] args);
		void Write(LogLevel level, Exception ex);
	}
}
