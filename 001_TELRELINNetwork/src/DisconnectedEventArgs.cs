/*
 * Event data naming the TcpEndPoint whose connection has ended.
 */
using System;

namespace TELRELIN.Network
{
	public class DisconnectedEventArgs : EventArgs
	{
		public TcpEndPoint remoteEndPoint;

		public DisconnectedEventArgs(TcpEndPoint remoteEndPoint)
		{
			this.remoteEndPoint = remoteEndPoint;
		}
	}
}
