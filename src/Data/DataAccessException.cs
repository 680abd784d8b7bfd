using System;

namespace SQLTree.Data
{
	/// <summary>
	/// Thrown by the data accessors when a statement fails; the inner exception holds the
	/// provider's own error.
	/// </summary>
	public class DataAccessException : Exception
	{
		public DataAccessException(string message)
			: base(message)
		{
		}

		public DataAccessException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
