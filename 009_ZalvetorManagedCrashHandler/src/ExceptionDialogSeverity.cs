namespace Zalvetor.ManagedCrashHandler
{
	/// <summary>
	/// Specifies severity level of exceptions
	/// </summary>
	public enum ExceptionDialogSeverity
	{
		Warning,

		Error
	}
}
