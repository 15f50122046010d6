/*
 * Sends one action byte and a uXID value as a request, with TYPE naming the values that byte
 * takes. The byte goes first and uXID second, on the wire and in the hex text form alike.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_PrincessMaker : ProtocolBase
	{
		/// <summary>
		/// Names in the first group reuse the numbers 1 to 6 of the second, which C# allows, so
		/// converting a number such as 3 back to TYPE cannot tell Stone from STORM.
		/// </summary>
		public enum TYPE:int
		{
			Stakes = 1,     	// 木桩	
			Obstacle = 2,   	// 障碍
			Stone = 3,      	// 石头
			Lake = 4,       	// 水泽
			Road = 5,       	// 道路
			Cloud = 6,      	// 云层
			Head = 7,       	// 头部
			// The actions LikeAbilityWnd reads back from the reply's bAction (1 to 6, as PrincessWnd
			// sends them), in the order that window lists its scenes; NONE is no action.
			NONE = 0,
			RACE = 1,
			ADVENTURE = 2,
			STORM = 3,
			TRAINING = 4,
			PRAYER = 5,
			MEDITATION = 6,
		}
		/// <summary>
		/// Held as a byte, so a TYPE value must be cast down when set; every TYPE value, 0 to 7,
		/// fits.
		/// </summary>
		public byte bAction;
		public uint uXID;
		public C2M_PrincessMaker()
		{
			ID = ProtocolID.C2M_PrincessMaker;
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
			packer.Pack_byte(bAction);
			packer.Pack_uint32(uXID);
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
			bAction = Unpacker.Get_byte();
			uXID = Unpacker.Get_uint32();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			// bAction 6 and uXID 300 are written as "6,12c,".
			s += bAction.ToString("x") + ",";
			s += uXID.ToString("x") + ",";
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
			if (!ParseByte(ref p, ref bAction))
				return false;
			if (!ParseUInt(ref p, ref uXID))
				return false;
			return true;
		}
	}
}
