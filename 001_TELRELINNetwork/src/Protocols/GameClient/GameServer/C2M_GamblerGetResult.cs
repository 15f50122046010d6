/*
 * Carries two nested records, a DB_CASINO_DATA and a DB_CASINO_SCHEDULE_DATA, with no scalar
 * fields of its own. Each record is packed and unpacked without its own ID, player data first.
 * Each is printed inside its own braces in the same order that DefaultParse reads them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GamblerGetResult : ProtocolBase
	{
		public C2M_GamblerGetResult()
		{
			this.ID = ProtocolID.C2M_GamblerGetResult;
		}

		/// <summary>
		/// Both records are created up front, so ToString can be called on them before anything is
		/// unpacked or parsed.
		/// </summary>
		public DB_CASINO_DATA playerGamblerData = new DB_CASINO_DATA();
		public DB_CASINO_SCHEDULE_DATA casinoTimeData = new DB_CASINO_SCHEDULE_DATA();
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
			// The player record comes before the schedule record. UnpackMembers relies on this
			// order.
			packer.PackProtocolBase(this.playerGamblerData, false);
			packer.PackProtocolBase(this.casinoTimeData, false);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// The position after the schedule record.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.playerGamblerData = Unpacker.GetProtocolBase<DB_CASINO_DATA>(false);
			this.casinoTimeData = Unpacker.GetProtocolBase<DB_CASINO_SCHEDULE_DATA>(false);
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
			// The nested records are wrapped in braces so DefaultParse can tell them apart from
			// the fields around them.
			text = text + "{" + this.playerGamblerData.ToString() + "},";
			text = text + "{" + this.casinoTimeData.ToString() + "},";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks the base part. Without one, parsing goes straight to
			// playerGamblerData.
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
			// Fails if the schedule record cannot be parsed from what is left after the player
			// record.
			if (!ProtocolBase.ParseProtocol<DB_CASINO_SCHEDULE_DATA>(ref p, out this.casinoTimeData))
			{
				return false;
			}
			return true;
		}
	}
}
