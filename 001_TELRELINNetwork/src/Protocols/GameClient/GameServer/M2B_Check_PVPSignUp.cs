/*
 * Answers a sign-up check with a result code, a type, hero records, a nested battle description,
 * ids, nested friend data and room fields. It turns the reply into binary and comma-separated
 * text. The nested battle and friend data are packed without their IDs, and unpacking replaces the
 * constructor-made instances with the objects the unpacker returns. All four serialization methods
 * walk the fields in declaration order after the base fields.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2B_Check_PVPSignUp : ProtocolBase
	{
		/// <summary>
		/// Result codes for cResult; as a default int enum, SUCCESS is 0, ERROR is 1 and NOHERO is
		/// 2, each stored in the byte field.
		/// </summary>
		public enum RESULT
		{
			SUCCESS,
			ERROR,
			NOHERO
		}
		public byte cResult;
		public byte cType;
		/// <summary>
		/// Four-slot default; unpacking and parsing replace it with an array of whatever length was
		/// read.
		/// </summary>
		public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[4];
		public IMMEDIATE_CREATE_BATTLE pBattle = new IMMEDIATE_CREATE_BATTLE();
		public long lAID;
		public byte bServerID;
		public CLIENT_FRIEND_DATA aFriendData = new CLIENT_FRIEND_DATA();
		public long lRoomID;
		public byte cRoomType;
		public M2B_Check_PVPSignUp()
		{
			this.ID = ProtocolID.M2B_Check_PVPSignUp;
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
			packer.Pack_byte(this.cResult);
			packer.Pack_byte(this.cType);
			packer.PackArray(this.HeroDatas);
			// Both nested objects, this one and aFriendData, go onto the wire without an ID,
			// matching GetProtocolBase(false) in UnpackMembers.
			packer.PackProtocolBase(this.pBattle, false);
			packer.Pack_int64(this.lAID);
			packer.Pack_byte(this.bServerID);
			packer.PackProtocolBase(this.aFriendData, false);
			packer.Pack_int64(this.lRoomID);
			packer.Pack_byte(this.cRoomType);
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
			this.cResult = Unpacker.Get_byte();
			this.cType = Unpacker.Get_byte();
			this.HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.pBattle = Unpacker.GetProtocolBase<IMMEDIATE_CREATE_BATTLE>(false);
			this.lAID = Unpacker.Get_int64();
			this.bServerID = Unpacker.Get_byte();
			this.aFriendData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
			this.lRoomID = Unpacker.Get_int64();
			this.cRoomType = Unpacker.Get_byte();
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
			// cResult prints in hex, so NOHERO (2) shows as "2,"; the nested battle and friend
			// data each appear as a braced block.
			text = text + this.cResult.ToString("x") + ",";
			text = text + this.cType.ToString("x") + ",";
			text = text + ProtocolBase.ArrayToString(this.HeroDatas) + ",";
			text = text + "{" + this.pBattle.ToString() + "},";
			text = text + this.lAID.ToString("x") + ",";
			text = text + this.bServerID.ToString("x") + ",";
			text = text + "{" + this.aFriendData.ToString() + "},";
			text = text + this.lRoomID.ToString("x") + ",";
			text = text + this.cRoomType.ToString("x") + ",";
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
			// Parsing mirrors DefaultToString's order; the first failing field returns false, and
			// the fields before it have already been overwritten.
			if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.HeroDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<IMMEDIATE_CREATE_BATTLE>(ref p, out this.pBattle))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lAID))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.bServerID))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out this.aFriendData))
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
			return true;
		}
	}
}
