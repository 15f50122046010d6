/*
 * Carries a hero feeling record, a list of item records, an M2C_AccResData record and a result
 * byte, in that order on the wire and in text. The single records are nested with the false flag
 * on both sides. The item list goes through the array pack and unpack calls, so both call
 * sequences must stay in step for the later fields to line up.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ClearFavorabilityQuest : ProtocolBase
	{
		public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING();
		/// <summary>
		/// An empty array, not null, so a reply without items still packs and prints.
		/// </summary>
		public DB_ITEM_DATA[] cItemData = new DB_ITEM_DATA[0];
		public M2C_AccResData cAccResData = new M2C_AccResData();
		public byte result;
		public M2C_ClearFavorabilityQuest()
		{
			ID = ProtocolID.M2C_ClearFavorabilityQuest;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase((ProtocolBase)cHerofeeling, false);
			packer.PackArray((ProtocolBase[])cItemData);
			packer.PackProtocolBase((ProtocolBase)cAccResData, false);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cHerofeeling = Unpacker.GetProtocolBase<DB_HERO_FEELING>(false);
			cItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			cAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			result = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += "{" + cHerofeeling.ToString() + "},";
			// The array text comes from ArrayToString and gets only a trailing comma, while the
			// single records are wrapped here in braces; ParseArray and ParseProtocol read these
			// two forms back.
			s += ArrayToString((ProtocolBase[])cItemData) + ",";
			s += "{" + cAccResData.ToString() + "},";
			s += result.ToString("x") + ",";
			return s;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int pClussPos = p.IndexOf("},");
				if (pClussPos >= 0)
					p = p.Substring(pClussPos+2);
			}
			if (!ParseProtocol<DB_HERO_FEELING>(ref p, out cHerofeeling))
				return false;
			if (!ParseArray<DB_ITEM_DATA>(ref p, out cItemData))
				return false;
			if (!ParseProtocol<M2C_AccResData>(ref p, out cAccResData))
				return false;
			if (!ParseByte(ref p, ref result))
				return false;
			return true;
		}
	}
}
