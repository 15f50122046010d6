/*
 * Carries one unsigned invitee count to the client, as binary through BinaryPacker/BinaryUnpacker
 * or as comma-separated hex text. DefaultPack and DefaultUnpack wrap the member methods and can
 * add or read a leading 32-bit protocol ID. The member methods handle the base class first, so
 * inherited fields come before uInviteeCount in every form. DefaultUnpack stores in UnpackedIndex
 * how far the unpacker got.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GetInviteeForRange : ProtocolToClient
	{
		public A2M_GetInviteeForRange()
		{
			this.ID = ProtocolID.A2M_GetInviteeForRange;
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
			packer.Pack_uint32(this.uInviteeCount);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.uInviteeCount = Unpacker.Get_uint32();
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
				text += "{},";
			}
			// The count is written as hex with a trailing comma, so 26 becomes "1a,", giving
			// "{},1a," when the base text is empty.
			return text + this.uInviteeCount.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves uInviteeCount unchanged.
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
				// Moves past the closing "}," of the base block so that ParseUInt starts at the
				// count.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseUInt(ref p, ref this.uInviteeCount);
		}

		public uint uInviteeCount;
	}
}
