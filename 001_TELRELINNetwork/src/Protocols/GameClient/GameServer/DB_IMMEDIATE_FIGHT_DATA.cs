/*
 * Holds a fifteen-field record: a server byte, two ids, a gift time, points, a name, a level,
 * three quest id/count pairs, a quest flag byte and a place. It serializes the record to binary
 * and to comma-separated text. Each of the four serialization methods walks the fields in
 * declaration order after the base fields, and that order is the wire format, so moving one field
 * in any method shifts every later one. The three quest slots are separate fields rather than an
 * array, so each slot is packed as an int64 followed by an int32.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_IMMEDIATE_FIGHT_DATA : ProtocolBase
	{
		public byte uServerEndPoint;
		public long lAID;
		public long lGetGiftTime;
		public int iPoint;
		/// <summary>
		/// Starts as an empty string rather than null, so packing and string concatenation have a
		/// value before anything is unpacked.
		/// </summary>
		public string pName = string.Empty;
		public int ilevel;
		public long lMainHeroXID;
		public long lRandomQuest1;
		public int iQuest1Times;
		public long lRandomQuest2;
		public int iQuest2Times;
		public long lRandomQuest3;
		public int iQuest3Times;
		public byte cQuestGetFlag;
		public int iPlace;
		public DB_IMMEDIATE_FIGHT_DATA()
		{
			this.ID = ProtocolID.DB_IMMEDIATE_FIGHT_DATA;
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
			packer.Pack_byte(this.uServerEndPoint);
			packer.Pack_int64(this.lAID);
			packer.Pack_int64(this.lGetGiftTime);
			packer.Pack_int32(this.iPoint);
			// The name is the only variable-length field, so every field after it is read at an
			// offset that depends on the name's packed size.
			packer.Pack_string(this.pName);
			packer.Pack_int32(this.ilevel);
			packer.Pack_int64(this.lMainHeroXID);
			// Each quest slot is packed as its id and then its count; the three slots repeat this
			// pair in order 1, 2, 3.
			packer.Pack_int64(this.lRandomQuest1);
			packer.Pack_int32(this.iQuest1Times);
			packer.Pack_int64(this.lRandomQuest2);
			packer.Pack_int32(this.iQuest2Times);
			packer.Pack_int64(this.lRandomQuest3);
			packer.Pack_int32(this.iQuest3Times);
			packer.Pack_byte(this.cQuestGetFlag);
			packer.Pack_int32(this.iPlace);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Stores the unpacker's final position once all fifteen fields have been read.
			this.UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uServerEndPoint = Unpacker.Get_byte();
			this.lAID = Unpacker.Get_int64();
			this.lGetGiftTime = Unpacker.Get_int64();
			this.iPoint = Unpacker.Get_int32();
			this.pName = Unpacker.Get_string();
			this.ilevel = Unpacker.Get_int32();
			this.lMainHeroXID = Unpacker.Get_int64();
			this.lRandomQuest1 = Unpacker.Get_int64();
			this.iQuest1Times = Unpacker.Get_int32();
			this.lRandomQuest2 = Unpacker.Get_int64();
			this.iQuest2Times = Unpacker.Get_int32();
			this.lRandomQuest3 = Unpacker.Get_int64();
			this.iQuest3Times = Unpacker.Get_int32();
			this.cQuestGetFlag = Unpacker.Get_byte();
			this.iPlace = Unpacker.Get_int32();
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
			text = text + this.uServerEndPoint.ToString("x") + ",";
			// Negative values print in two's-complement hex: an iPoint of -1 becomes "ffffffff,",
			// and a long of -1 prints sixteen f's.
			text = text + this.lAID.ToString("x") + ",";
			text = text + this.lGetGiftTime.ToString("x") + ",";
			text = text + this.iPoint.ToString("x") + ",";
			// The name is appended as-is, with no escaping, directly between commas.
			text = text + this.pName + ",";
			text = text + this.ilevel.ToString("x") + ",";
			text = text + this.lMainHeroXID.ToString("x") + ",";
			text = text + this.lRandomQuest1.ToString("x") + ",";
			text = text + this.iQuest1Times.ToString("x") + ",";
			text = text + this.lRandomQuest2.ToString("x") + ",";
			text = text + this.iQuest2Times.ToString("x") + ",";
			text = text + this.lRandomQuest3.ToString("x") + ",";
			text = text + this.iQuest3Times.ToString("x") + ",";
			text = text + this.cQuestGetFlag.ToString("x") + ",";
			text = text + this.iPlace.ToString("x") + ",";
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
			// Fields are parsed in the order DefaultToString writes them; the first failing parse
			// returns false, and the fields already read keep their new values.
			if (!ProtocolBase.ParseByte(ref p, ref this.uServerEndPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lAID))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lGetGiftTime))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iPoint))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pName))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.ilevel))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lMainHeroXID))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lRandomQuest1))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iQuest1Times))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lRandomQuest2))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iQuest2Times))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lRandomQuest3))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iQuest3Times))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cQuestGetFlag))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.iPlace))
			{
				return false;
			}
			return true;
		}
	}
}
