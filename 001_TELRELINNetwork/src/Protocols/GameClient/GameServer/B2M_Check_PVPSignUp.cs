/*
 * Holds a sign-up check request: a 64-bit aid, an array of hero ids, server and type bytes, room
 * fields and a flag. It serializes these to binary and to comma-separated text through the
 * ProtocolBase helpers. The wire order puts bFake last, after lRoomID and cRoomType, which differs
 * from the declaration order. PackMembers, UnpackMembers, DefaultToString and DefaultParse all
 * follow the wire order, so a new field must go at the same position in all four.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class B2M_Check_PVPSignUp : ProtocolBase
	{
		public long aid;
		/// <summary>
		/// Starts with four zeroed slots, but unpacking or parsing replaces it with an array of
		/// whatever length was read, so users should not assume four entries.
		/// </summary>
		public long[] lHeroID = new long[4];
		public byte bServerID;
		public byte cType;
		public bool bFake;
		public long lRoomID;
		public byte cRoomType;
		public B2M_Check_PVPSignUp()
		{
			this.ID = ProtocolID.B2M_Check_PVPSignUp;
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
			packer.Pack_int64(this.aid);
			packer.PackArray(this.lHeroID);
			packer.Pack_byte(this.bServerID);
			packer.Pack_byte(this.cType);
			packer.Pack_int64(this.lRoomID);
			packer.Pack_byte(this.cRoomType);
			packer.Pack_boolean(this.bFake);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.aid = Unpacker.Get_int64();
			this.lHeroID = Unpacker.GetArray_int64();
			this.bServerID = Unpacker.Get_byte();
			this.cType = Unpacker.Get_byte();
			this.lRoomID = Unpacker.Get_int64();
			this.cRoomType = Unpacker.Get_byte();
			this.bFake = Unpacker.Get_boolean();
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
			text = text + this.aid.ToString("x") + ",";
			// ArrayToString writes the hero ids and ParseArray reads them back, so those two
			// helpers must agree on the array's text format.
			text = text + ProtocolBase.ArrayToString(this.lHeroID) + ",";
			text = text + this.bServerID.ToString("x") + ",";
			text = text + this.cType.ToString("x") + ",";
			text = text + this.lRoomID.ToString("x") + ",";
			text = text + this.cRoomType.ToString("x") + ",";
			// bFake prints as "1," or "0," at the end, matching its last place in the binary
			// layout.
			text += (this.bFake ? "1," : "0,");
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks the base class's fields, which base.DefaultParse reads; the
			// text after the first "}," then holds this class's fields.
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
			if (!ProtocolBase.ParseLong(ref p, ref this.aid))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray(ref p, out this.lHeroID))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.bServerID))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lRoomID))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cRoomType))
			{
				return false;
			}
			if (!ProtocolBase.ParseBool(ref p, ref this.bFake))
			{
				return false;
			}
			return true;
		}
	}
}
