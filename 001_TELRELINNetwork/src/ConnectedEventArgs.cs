/*
 * Event data pairing a connect attempt's ConnectedResult with the TcpEndPoint it concerns, for
 * Connected handlers.
 */
using System;

namespace TELRELIN.Network
{
	/// <summary>
	/// TCPのコネクト結果のイベント引数
	/// </summary>
	public class ConnectedEventArgs : EventArgs
	{
		public ConnectedResult result;
		public TcpEndPoint remoteEndPoint;

		public ConnectedEventArgs(ConnectedResult result, TcpEndPoint remoteEndPoint)
		{
			this.result = result;
			this.remoteEndPoint = remoteEndPoint;
		}
	}
}
