using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace Zalvetor.Logger
{
	public class LoggerService
	{
		private LoggerService()
		{
			_trace = new StackTrace();

			SetLoggerPath(null);

			OutputToTrace = true;
		}

		private static LoggerService _instance = new LoggerService();

		private StackTrace _trace;
		private string _logPath = string.Empty;

		private ILog _logger = LogManager.GetLogger("Zalvetor.Logger"); 

		static public bool OutputToTrace
		{
			get;
			set;
		}

		static public void SetComponentName(string name)
		{
			_instance._logger = LogManager.GetLogger(name);
		}
		static public void SetConfigurationFile(string configurationFilePath)
		{
			if (File.Exists(configurationFilePath))
			{
				_instance.SetLoggerPath(configurationFilePath);
			}
			else
			{
				throw new FileNotFoundException("Configuration file doesn't exists", configurationFilePath);
			}
		}

		static public ILogger GetLogger(string name)
		{
			return new Log4NetLogger(name);
		}

		static internal ILog GetLoggerInternal(string name)
		{
			return LogManager.GetLogger(name);
		}

		private void SetLoggerPath(string configurationFilePath)
		{
			if (string.IsNullOrEmpty(configurationFilePath))
			{
				XmlConfigurator.Configure();
			}
			else
			{
				XmlConfigurator.Configure(new FileInfo(configurationFilePath));
			}

			Hierarchy h = (Hierarchy)LogManager.GetRepository();

			IAppender[] allAppenders = h.GetAppenders();

			int maxFilesToBackUp = 1;

			foreach (IAppender appender in allAppenders)
			{
				if (appender is RollingFileAppender)
				{
					_logPath = ((RollingFileAppender)appender).File;
					maxFilesToBackUp = ((RollingFileAppender)appender).MaxSizeRollBackups;
					break;
				}
			}

			if (!string.IsNullOrEmpty(_logPath))
			{
				FileInfo logFileInfo = new FileInfo(_logPath);
				List<FileInfo> backUpFiles = new List<FileInfo>();

				FileInfo[] allFilesInFolder = logFileInfo.Directory.GetFiles();
				foreach (FileInfo fi in allFilesInFolder)
				{
					if (string.Compare(fi.FullName, _logPath) == 0) //skipping the current log
						continue;

					backUpFiles.Add(fi);
				}

				backUpFiles.Sort(new FileInfoComparer());

				int numberOfRedundantFiles = backUpFiles.Count - (maxFilesToBackUp - 1);
				for (int i = 0; i < numberOfRedundantFiles; i++)
				{
					try
					{
						backUpFiles[i].Delete();
					}
					catch
					{
					}
				}
			}
		}

		private class FileInfoComparer : Comparer<FileInfo>
		{
			public override int Compare(FileInfo x, FileInfo y)
			{
				return DateTime.Compare(x.LastWriteTime, y.LastWriteTime);
			}
		}

		#region static methods
		static public string LogPath
		{
			get
			{
				return _instance._logPath;
			}
		}

		static public void WriteFatal(Exception ex)
		{
			Write(LogLevel.Fatal, ex);
		}

		static public void WriteFatal(string message, params object[] args)
		{
			Write(LogLevel.Fatal, message, args);
		}

		static public void WriteError(Exception ex)
		{
			Write(LogLevel.Error, ex);
		}

		static public void WriteError(string message, params object[] args)
		{
			Write(LogLevel.Error, message, args);
		}

		static public void WriteWarning(string message, params object[] args)
		{
			Write(LogLevel.Warning, message, args);
		}

		static public void WriteInfo(string message, params object[] args)
		{
			Write(LogLevel.Info, message, args);
		}

		static public void WriteDebug(string message, params object[] args)
		{
			Write(LogLevel.Debug, message, args);
		}

		static public void Write(LogLevel level, Exception ex)
		{
			Write(level, ex.ToString());
		}

		static public void Write(LogLevel level, string message, params object[] args)
		{
			Write(_instance._logger, level, message, args);
		}
		#endregion

		#region static methods with ILog parameter
		static internal void WriteFatal(ILog ilog, Exception ex)
		{
			Write(ilog, LogLevel.Fatal, ex);
		}

		static internal void WriteFatal(ILog ilog, string message, params object[] args)
		{
			Write(ilog, LogLevel.Fatal, message, args);
		}

		static internal void WriteError(ILog ilog, Exception ex)
		{
			Write(ilog, LogLevel.Error, ex);
		}

		static internal void WriteError(ILog ilog, string message, params object[] args)
		{
			Write(ilog, LogLevel.Error, message, args);
		}

		static internal void WriteWarning(ILog ilog, string message, params object[] args)
		{
			Write(ilog, LogLevel.Warning, message, args);
		}

		static internal void WriteInfo(ILog ilog, string message, params object[] args)
		{
			Write(ilog, LogLevel.Info, message, args);
		}

		static internal void WriteDebug(ILog ilog, string message, params object[] args)
		{
			Write(ilog, LogLevel.Debug, message, args);
		}

		static internal void Write(ILog ilog, LogLevel level, Exception ex)
		{
			Write(ilog, level, ex.ToString());
		}

		static internal void Write(ILog ilog, LogLevel level, string message, params object[] args)
		{
			string finalMessage = (args != null && args.Length > 0) ? string.Format(message, args) : message;

			if (OutputToTrace)
				Trace.WriteLine(string.Format("LOG [{0}] [{1}]: {2}", ilog.Logger.Name, level, finalMessage));

			try
			{
				switch (level)
				{
					case LogLevel.Debug:
						ilog.Debug(finalMessage);
						break;
					case LogLevel.Info:
						ilog.Info(finalMessage);
						break;
					case LogLevel.Warning:
						ilog.Warn(finalMessage);
						break;
					case LogLevel.Error:
						ilog.Error(finalMessage);
						break;
					case LogLevel.Fatal:
						ilog.Fatal(finalMessage);
						break;
				}
			}
			catch (Exception ex)
			{
				Write(LogLevel.Warning, "Failed to log message: {0}", ex.Message);
			}
		}
		#endregion

		public string Name
		{
			get { return "LoggerService"; }
		}
	}
}
