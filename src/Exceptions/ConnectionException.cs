using System;

namespace NetworkSimulation.Exceptions
{
	/// <summary>
	/// A connection that cannot be made or removed, with its error code.
	/// </summary>
	public class ConnectionException : Exception
	{
		private int code_;

		public ConnectionException(string message, int code) : base(message)
		{
			code_ = code;
		}

		public int getCode()
		{
			return code_;
		}
	}
}
