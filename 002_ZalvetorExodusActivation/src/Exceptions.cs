using System;

namespace Zalvetor.Exodus.Activation
{
	/// <summary>
	/// Exception thrown when an activation code fails error detection
	/// </summary>
	public class ActivationCodeErrorDetectionException : Exception
	{
		public ActivationCodeErrorDetectionException() { }
	}

	/// <summary>
	/// Exception thrown when a challenge code fails error detection
	/// </summary>
	public class ChallengeCodeErrorDetectionException : Exception
	{
		public ChallengeCodeErrorDetectionException() { }
	}

	/// <summary>
	/// Exception thrown when the system can't be identified for an activation challenge
	/// </summary>
	public class UnableToIdentifyComputerException : Exception
	{
		public UnableToIdentifyComputerException() { }
	}
}
