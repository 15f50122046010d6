/*
 * Replies with a result byte and a nested self-data record. It packs the result first and the
 * record after it without an ID, and prints them as a hex byte followed by a braced block.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_RefreshDailyGift : ProtocolBase
	{
		/// <summary>
		/// Byte-backed to match cResult, so GET_SUCCESS is 0 and GET_NOTHING is 1; cResult is a
		/// plain byte, so comparing it with these values needs a cast.
		/// </summary>
		public enum RESULT : byte
		{
			GET_SUCCESS,
			GET_NOTHING
		}
		public byte cResult;
		/// <summary>
		/// Starts as a fresh record so packing or printing works before a reply is unpacked;
		/// UnpackMembers and DefaultParse replace the reference.
		/// </summary>
		public M2C_SelfData selfData = new M2C_SelfData();
		public M2C_RefreshDailyGift()
		{
			this.ID = ProtocolID.M2C_RefreshDailyGift;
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
			// The record is packed without its ID, matching GetProtocolBase(false) on the reading
			// side.
			packer.PackProtocolBase(this.selfData, false);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Stores how far the unpacker read after the result byte and the nested record.
			this.UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.cResult = Unpacker.Get_byte();
			this.selfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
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
			// The result byte prints in hex, so GET_NOTHING yields "1,", followed by the record in
			// braces.
			text = text + this.cResult.ToString("x") + ",";
			text = text + "{" + this.selfData.ToString() + "},";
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
			if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
			{
				return false;
			}
			// selfData is passed as an out argument, so it is replaced with whatever ParseProtocol
			// assigns even when that call returns false.
			if (!ProtocolBase.ParseProtocol<M2C_SelfData>(ref p, out this.selfData))
			{
				return false;
			}
			return true;
		}
	}
}
