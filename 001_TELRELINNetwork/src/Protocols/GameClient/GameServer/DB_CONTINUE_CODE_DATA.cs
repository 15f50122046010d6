/*
 * A record that pairs an account ID with a deadline, both 64-bit. It packs them after the base
 * members as lAID then lDeadLine and reads them back in that order. It prints and parses them as
 * comma-terminated hex after the braced base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_CONTINUE_CODE_DATA : ProtocolBase
	{
		public DB_CONTINUE_CODE_DATA()
		{
			this.ID = ProtocolID.DB_CONTINUE_CODE_DATA;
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
			packer.Pack_int64(this.lAID);
			// The deadline comes straight after lAID, and UnpackMembers must read the two values
			// in this same order.
			packer.Pack_int64(this.lDeadLine);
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
			this.lAID = Unpacker.Get_int64();
			this.lDeadLine = Unpacker.Get_int64();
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
			// For example, lAID 255 and lDeadLine 16 print as "ff,10," after the base block.
			text = text + this.lAID.ToString("x") + ",";
			return text + this.lDeadLine.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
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
			// Short-circuits: if lAID fails to parse, lDeadLine is not touched and the method
			// returns false.
			return ProtocolBase.ParseLong(ref p, ref this.lAID) && ProtocolBase.ParseLong(ref p, ref this.lDeadLine);
		}

		public long lAID;

		public long lDeadLine;
	}
}
