/*
 * Bundles a login id, one PvP battle record and a result byte into a message with matching binary
 * and text encodings. The battle record is nested with the false flag on both the packing and the
 * unpacking side. The two calls must keep the same flag and the same field order, or every later
 * field is read from the wrong offset.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetPvPReward : ProtocolBase
	{
		public long login_id;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public byte result;
		public A2M_GetPvPReward()
		{
			ID = ProtocolID.A2M_GetPvPReward;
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
			packer.Pack_int64(login_id);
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
			login_id = Unpacker.Get_int64();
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
			s += login_id.ToString("x") + ",";
			// The nested record is wrapped in braces so its own commas stay grouped; the result
			// byte follows in hex, so a result of 10 is written as "a,".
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
			// Each parser consumes its piece of p, and the chain stops at the first failure,
			// leaving fields already parsed set.
			if (!ParseLong(ref p, ref login_id))
				return false;
			if (!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))
				return false;
			if (!ParseByte(ref p, ref result))
				return false;
			return true;
		}
	}
}
