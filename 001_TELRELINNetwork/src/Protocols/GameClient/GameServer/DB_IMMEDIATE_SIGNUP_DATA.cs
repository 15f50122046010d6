/*
 * Bundles an array of hero records with a point count and a 64-bit time value, and converts the
 * bundle to binary and to comma-separated text. The hero array is handled as one unit by
 * PackArray, GetArray_ProtocolBase, ArrayToString and ParseArray. After unpacking or parsing, its
 * length is whatever was read, not the four slots it is created with.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_IMMEDIATE_SIGNUP_DATA : ProtocolBase
	{
		public DB_HERO_DATA[] aHeroDatas = new DB_HERO_DATA[4];
		public int iPoint;
		public long ltime;
		public DB_IMMEDIATE_SIGNUP_DATA()
		{
			this.ID = ProtocolID.DB_IMMEDIATE_SIGNUP_DATA;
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
			packer.PackArray(this.aHeroDatas);
			packer.Pack_int32(this.iPoint);
			packer.Pack_int64(this.ltime);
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
			// Replaces the whole array with the one the unpacker returns, before reading the two
			// scalar fields that follow it.
			this.aHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.iPoint = Unpacker.Get_int32();
			this.ltime = Unpacker.Get_int64();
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
			// The hero array's text comes from ArrayToString, followed by iPoint and ltime in hex.
			text = text + ProtocolBase.ArrayToString(this.aHeroDatas) + ",";
			text = text + this.iPoint.ToString("x") + ",";
			text = text + this.ltime.ToString("x") + ",";
			return text;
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
			// Parsing stops at the first field that fails, so a bad hero array leaves iPoint and
			// ltime unchanged.
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.aHeroDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.ltime))
			{
				return false;
			}
			return true;
		}
	}
}
