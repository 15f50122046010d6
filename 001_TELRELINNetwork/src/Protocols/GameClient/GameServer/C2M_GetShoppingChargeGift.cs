/*
 * Carries one quest number, packed as a 32-bit integer after the optional ID and the base members
 * and written as hex in the text form.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetShoppingChargeGift : ProtocolBase
	{
		/// <summary>
		/// The constructor leaves this at 0 until a caller or the unpacker sets it.
		/// </summary>
		public int nQuestID;

		public C2M_GetShoppingChargeGift()
		{
			this.ID = ProtocolID.C2M_GetShoppingChargeGift;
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
			packer.Pack_int32(this.nQuestID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.nQuestID = Unpacker.Get_int32();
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
			// Hex without a prefix, so quest 255 prints as "ff,".
			return text + this.nQuestID.ToString("x") + ",";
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
				// Moves to just after the first "}," that follows the base text; with no match, p
				// stays where the base parser left it.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return ProtocolBase.ParseInt(ref p, ref this.nQuestID);
		}
	}
}
