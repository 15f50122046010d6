/*
 * Carries a single friend record nested in the message. It is packed and unpacked after the base
 * members with false passed for its own ID. In text it is printed or parsed as a braced group
 * after the base part.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdateRandomFriend : ProtocolBase
	{
		public CLIENT_FRIEND_DATA friendData;

		public A2M_UpdateRandomFriend()
		{
			// Created here so that DefaultToString can call friendData.ToString() on a fresh
			// message.
			this.friendData = new CLIENT_FRIEND_DATA();
			this.ID = ProtocolID.A2M_UpdateRandomFriend;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.friendData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Replaces friendData with the unpacked record rather than filling in the one made in
			// the constructor.
			this.friendData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text = "{},";
			}
			return text + "{" + this.friendData.ToString() + "},";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Empty text counts as success and keeps the current friendData.
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out this.friendData);
		}
	}
}
