/*
 * Carries one PvP battle record and a result byte, the same two fields as A2M_GetPvPReward but
 * without the login id in front. The record is packed and unpacked with the false flag on both
 * sides. Its text is wrapped in braces and followed by the result in hex.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetPvPReward : ProtocolBase
	{
		/// <summary>
		/// Starts as a new record, so packing or printing a freshly built message does not touch a
		/// null field.
		/// </summary>
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public byte result;
		public M2C_GetPvPReward()
		{
			ID = ProtocolID.M2C_GetPvPReward;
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
			packer.PackProtocolBase((ProtocolBase)playerPvPData, false);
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
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>(false);
			result = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += "{" + playerPvPData.ToString() + "},";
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
			// Parsing follows the printed order, record then result, and stops at the first field
			// that fails.
			if (!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))
				return false;
			if (!ParseByte(ref p, ref result))
				return false;
			return true;
		}
	}
}
