/*
 * Converts one DB_CASINO_DATA record plus an int result between binary and text forms. Packing
 * writes the base fields, then the nested record without its own ID, then result. Unpacking reads
 * them back in exactly that order, so PackMembers and UnpackMembers have to change together.
 * DefaultToString and DefaultParse use the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GamblerBetEntrant : ProtocolBase
	{
		public A2M_GamblerBetEntrant()
		{
			this.ID = ProtocolID.A2M_GamblerBetEntrant;
		}

		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public int result;
		public override void DefaultPack(bool packID)
		{
			// The inner braces only open a scope block. The steps run as usual: the optional ID,
			// then the members, then the finished buffer is stored in Data.
			BinaryPacker binaryPacker = new BinaryPacker();
			{
				if (packID)
				{
					binaryPacker.PackU32((uint)this.ID);
				}
				this.PackMembers(ref binaryPacker);
				this.Data = binaryPacker.GetBuffer();
			}
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Passing false leaves the nested record's ID out of the stream. GetProtocolBase is
			// also called with false when reading, so the two sides stay aligned.
			packer.PackProtocolBase(this.playerGamblerData, false);
			packer.Pack_int32(this.result);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			{
				if (unpackID)
				{
					this.ID = (ProtocolID)binaryUnpacker.GetU32();
				}
				this.UnpackMembers(ref binaryUnpacker);
				this.UnpackedIndex = binaryUnpacker.Index;
			}
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			this.result = Unpacker.Get_int32();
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
			// The nested record is printed inside its own braces and result follows in hex. A
			// result of -1 prints as "ffffffff,".
			text = text + "{" + this.playerGamblerData.ToString() + "},";
			text = text + this.result.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves every field at its current value.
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
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out this.playerGamblerData))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.result))
			{
				return false;
			}
			return true;
		}
	}
}
