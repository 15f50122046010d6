/*
 * Carries one ReviewGift record nested inside the message. Packing writes the optional ID, the
 * base members, then the nested record with false passed for its own ID. Unpacking reads it back
 * with the same false, so both sides must agree on that flag.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_ResetReviewGift : ProtocolBase
	{
		public ReviewGift reviewGifts;

		public A2M_ResetReviewGift()
		{
			// Built here so that DefaultToString, which calls reviewGifts.ToString(), has an
			// object to call on in a fresh message.
			this.reviewGifts = new ReviewGift();
			this.ID = ProtocolID.A2M_ResetReviewGift;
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
			packer.PackProtocolBase(this.reviewGifts, false);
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
			this.reviewGifts = Unpacker.GetProtocolBase<ReviewGift>(false);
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
			// The nested record's text is wrapped in its own braces, giving for example
			// "{},{...}," when the base part is empty.
			return text + "{" + this.reviewGifts.ToString() + "},";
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
			return ProtocolBase.ParseProtocol<ReviewGift>(ref p, out this.reviewGifts);
		}
	}
}
