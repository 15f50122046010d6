/*
 * Wraps the exception a TcpEndPoint reports through its Excepted event.
 */
using System;

namespace TELRELIN.Network
{
	public class ExceptionEventArgs : EventArgs
	{
		public Exception Exception;

		public ExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}
	}
}
