/*
 * Event data for BinaryReceived: the sending endpoint, the payload bytes, and how many of them are
 * valid.
 */
using System;

namespace TELRELIN.Network
{
	public class BinaryReceivedEventArgs : EventArgs
	{
		public TcpEndPoint remoteEndPoint;
		public byte[] binary;
		public int size;

		public BinaryReceivedEventArgs(TcpEndPoint remoteEndPoint, byte[] binary, int size)
		{
			this.remoteEndPoint = remoteEndPoint;
			this.binary = binary;
			this.size = size;
		}
	}
}
