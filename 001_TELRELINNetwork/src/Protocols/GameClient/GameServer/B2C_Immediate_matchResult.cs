/*
 * Carries a match result: a result byte, two nested battle descriptions, a flag, a 64-bit key and
 * a room-type byte. It converts these to a binary buffer and to comma-separated text. DefaultPack
 * and DefaultUnpack wrap PackMembers and UnpackMembers, which write and read the base fields first
 * and then these fields in one fixed order. DefaultToString and DefaultParse use that same order
 * for text, so a field moved in one method shifts every later field in the others.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class B2C_Immediate_matchResult : ProtocolBase
	{
		/// <summary>
		/// Names the values cResult is meant to hold; as a default int enum SUCCESS is 0 and FAIL
		/// is 1, stored in the byte field.
		/// </summary>
		public enum RESULT
		{
			SUCCESS,
			FAIL
		}
		public byte cResult;
		public IMMEDIATE_CREATE_BATTLE pBattle = new IMMEDIATE_CREATE_BATTLE();
		public IMMEDIATE_CREATE_BATTLE pMatchBattle = new IMMEDIATE_CREATE_BATTLE();
		public bool bFirst;
		public long aThreadKey;
		public byte bRoomType;
		public B2C_Immediate_matchResult()
		{
			this.ID = ProtocolID.B2C_Immediate_matchResult;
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
			// Nested battles are packed without their own ID, matching the false passed to
			// GetProtocolBase in UnpackMembers.
			packer.PackProtocolBase(this.pBattle, false);
			packer.PackProtocolBase(this.pMatchBattle, false);
			packer.Pack_boolean(this.bFirst);
			packer.Pack_int64(this.aThreadKey);
			packer.Pack_byte(this.bRoomType);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Records how far the unpacker read, including the optional ID, once every member has
			// been consumed.
			this.UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.cResult = Unpacker.Get_byte();
			this.pBattle = Unpacker.GetProtocolBase<IMMEDIATE_CREATE_BATTLE>(false);
			this.pMatchBattle = Unpacker.GetProtocolBase<IMMEDIATE_CREATE_BATTLE>(false);
			this.bFirst = Unpacker.Get_boolean();
			this.aThreadKey = Unpacker.Get_int64();
			this.bRoomType = Unpacker.Get_byte();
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
			text = text + this.cResult.ToString("x") + ",";
			text = text + "{" + this.pBattle.ToString() + "},";
			text = text + "{" + this.pMatchBattle.ToString() + "},";
			// Booleans print as "1," or "0,", and numbers print as lowercase hex, so an aThreadKey
			// of 255 adds "ff,".
			text += (this.bFirst ? "1," : "0,");
			text = text + this.aThreadKey.ToString("x") + ",";
			text = text + this.bRoomType.ToString("x") + ",";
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
				// Moves past the first "}," after the base fields; if there is none, p stays where
				// the base parser left it.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<IMMEDIATE_CREATE_BATTLE>(ref p, out this.pBattle))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<IMMEDIATE_CREATE_BATTLE>(ref p, out this.pMatchBattle))
			{
				return false;
			}
			if (!ProtocolBase.ParseBool(ref p, ref this.bFirst))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.aThreadKey))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.bRoomType))
			{
				return false;
			}
			return true;
		}
	}
}
