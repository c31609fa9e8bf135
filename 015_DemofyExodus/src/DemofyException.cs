/*
 * Serializable Exception subclass whose constructors pass their arguments to the base unchanged
 * and add no state of their own.
 */
using System;

namespace DemofyExodus
{
	[Serializable]
	public class DemofyException : Exception
	{
		public DemofyException()
		{}

		public DemofyException(string message)
			: base(message)
		{}

		public DemofyException(string message, Exception inner)
			: base(message, inner)
		{}

		/// <summary>
		/// Deserialization constructor, where the base class restores the message and inner
		/// exception.
		/// </summary>
		protected DemofyException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{}
	}
}
