/*
 * An exception type with no state of its own; each constructor passes its arguments straight to
 * Exception.
 */
using System;

namespace ObjectStore.util
{
	public class InvariantDecimalFormatterException : Exception
	{
		public InvariantDecimalFormatterException()
		{
		}

		public InvariantDecimalFormatterException(string message) : base(message)
		{
		}

		/// <summary>
		/// Keeps innerException so the underlying cause stays reachable.
		/// </summary>
		public InvariantDecimalFormatterException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
