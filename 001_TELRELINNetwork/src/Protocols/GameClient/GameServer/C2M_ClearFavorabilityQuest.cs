/*
 * Carries two unsigned 32-bit values, uPicXID then uQuestID, as a request message with a binary
 * and a text encoding. Both fields share a type, so swapping the two lines in PackMembers or
 * UnpackMembers would not fail, but each side would read the other's value.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ClearFavorabilityQuest : ProtocolBase
	{
		public uint uPicXID;
		public uint uQuestID;
		public C2M_ClearFavorabilityQuest()
		{
			ID = ProtocolID.C2M_ClearFavorabilityQuest;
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
			packer.Pack_uint32(uPicXID);
			packer.Pack_uint32(uQuestID);
		}
		/// <summary>
		/// unpackID must match the packID used to build the buffer, or the ID and the first field
		/// are read out of step.
		/// </summary>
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
			uPicXID = Unpacker.Get_uint32();
			uQuestID = Unpacker.Get_uint32();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			// With uPicXID 26 and uQuestID 3, these lines add "1a,3," after the base block, giving
			// "{},1a,3," when the base text is empty.
			s += uPicXID.ToString("x") + ",";
			s += uQuestID.ToString("x") + ",";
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
			if (!ParseUInt(ref p, ref uPicXID))
				return false;
			if (!ParseUInt(ref p, ref uQuestID))
				return false;
			return true;
		}
	}
}
