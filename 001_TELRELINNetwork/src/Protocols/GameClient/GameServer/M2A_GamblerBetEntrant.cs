/*
 * Carries a single DB_CASINO_DATA record between binary and text forms. A2M_GamblerBetEntrant
 * holds the same record plus result, and M2C_GamblerBetEntrant adds result and accResData as well.
 * Packing, unpacking, printing and parsing all handle the base part first, then the record.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GamblerBetEntrant : ProtocolBase
	{
		public M2A_GamblerBetEntrant()
		{
			this.ID = ProtocolID.M2A_GamblerBetEntrant;
		}

		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public override void DefaultPack(bool packID)
		{
			// The packer starts empty. The ID is written first only when packID is set, before the
			// members.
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
			// The record is packed without its own ID, so the reader must call GetProtocolBase
			// with false.
			packer.PackProtocolBase(this.playerGamblerData, false);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
				if (unpackID)
				{
					this.ID = (ProtocolID)binaryUnpacker.GetU32();
				}
				this.UnpackMembers(ref binaryUnpacker);
				// The read offset after the record.
				this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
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
			// The record's text is wrapped in braces and followed by a comma.
			text = text + "{" + this.playerGamblerData.ToString() + "},";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string is accepted and leaves playerGamblerData unchanged.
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
			// Fails if no record can be parsed from what is left of p.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_DATA>(ref p, out this.playerGamblerData))
			{
				return false;
			}
			return true;
		}
	}
}
