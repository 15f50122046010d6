/*
 * Describes a battle setup: a seed, a map id, nested resource data, an array of tech ids, an array
 * of hero records and a name. The match result and sign-up reply messages in this document nest it
 * and pack it without an ID. Its wire order differs from its declaration order: the nested data
 * and the two arrays come first, then nSeed, uMapID and pName. All four serialization methods
 * follow that order.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class IMMEDIATE_CREATE_BATTLE : ProtocolBase
	{
		public int nSeed;
		public uint uMapID;
		public M2C_AccResData aAccResData = new M2C_AccResData();
		/// <summary>
		/// The arrays start empty rather than null, so a freshly built battle packs and prints with
		/// zero-length arrays.
		/// </summary>
		public uint[] uPlayerTechDataIDs = new uint[0];
		public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
		public string pName = string.Empty;
		public IMMEDIATE_CREATE_BATTLE()
		{
			this.ID = ProtocolID.IMMEDIATE_CREATE_BATTLE;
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
			// aAccResData is packed without its ID; UnpackMembers reads it with
			// GetProtocolBase(false) to match.
			packer.PackProtocolBase(this.aAccResData, false);
			packer.PackArray(this.uPlayerTechDataIDs);
			packer.PackArray(this.cPlayerHeros);
			packer.Pack_int32(this.nSeed);
			packer.Pack_uint32(this.uMapID);
			packer.Pack_string(this.pName);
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
			this.aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			this.uPlayerTechDataIDs = Unpacker.GetArray_uint32();
			this.cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.nSeed = Unpacker.Get_int32();
			this.uMapID = Unpacker.Get_uint32();
			this.pName = Unpacker.Get_string();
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
			// The nested resource data is enclosed in braces as a single text field ahead of the
			// two arrays.
			text = text + "{" + this.aAccResData.ToString() + "},";
			text = text + ProtocolBase.ArrayToString(this.uPlayerTechDataIDs) + ",";
			text = text + ProtocolBase.ArrayToString(this.cPlayerHeros) + ",";
			// nSeed is signed, so a negative seed prints as eight hex digits; for example, -2
			// becomes "fffffffe,".
			text = text + this.nSeed.ToString("x") + ",";
			text = text + this.uMapID.ToString("x") + ",";
			text = text + this.pName + ",";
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
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.aAccResData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray(ref p, out this.uPlayerTechDataIDs))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.cPlayerHeros))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.nSeed))
			{
				return false;
			}
			if (!ProtocolBase.ParseUInt(ref p, ref this.uMapID))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pName))
			{
				return false;
			}
			return true;
		}
	}
}
