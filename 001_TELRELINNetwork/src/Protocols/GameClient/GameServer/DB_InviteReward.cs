/*
 * A record that links an entry ID to two account IDs, all 64-bit. Both the binary and the text
 * form carry lID, lInviteAID and lInviteeAID in that order after the base members. DefaultPack and
 * DefaultUnpack handle the optional 32-bit ID, and DefaultUnpack records the bytes consumed in
 * UnpackedIndex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_InviteReward : ProtocolBase
	{
		public DB_InviteReward()
		{
			this.ID = ProtocolID.DB_InviteReward;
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
			packer.Pack_int64(this.lID);
			packer.Pack_int64(this.lInviteAID);
			// This is the last value written, and UnpackMembers must read the three values in the
			// same order.
			packer.Pack_int64(this.lInviteeAID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lID = Unpacker.Get_int64();
			this.lInviteAID = Unpacker.Get_int64();
			this.lInviteeAID = Unpacker.Get_int64();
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
				text += "{},";
			}
			text = text + this.lID.ToString("x") + ",";
			text = text + this.lInviteAID.ToString("x") + ",";
			// For example IDs 1, 10 and 11 print as "1,a,b," after the base block.
			return text + this.lInviteeAID.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// The base is parsed only when the text starts with a brace; otherwise the string is
			// read as starting at lID.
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
			// Stops at the first field that fails to parse; an empty input returned true earlier
			// with all three fields unchanged.
			return ProtocolBase.ParseLong(ref p, ref this.lID) && ProtocolBase.ParseLong(ref p, ref this.lInviteAID) && ProtocolBase.ParseLong(ref p, ref this.lInviteeAID);
		}

		public long lID;

		public long lInviteAID;

		public long lInviteeAID;
	}
}
