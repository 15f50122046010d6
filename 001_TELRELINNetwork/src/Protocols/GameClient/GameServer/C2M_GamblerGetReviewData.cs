/*
 * Wraps one DB_CASINO_SCHEDULE_DATA record for binary and text transfer, after whatever fields the
 * base class contributes. The pack, unpack, print and parse methods all handle the base part first
 * and the record second.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GamblerGetReviewData : ProtocolBase
	{
		public C2M_GamblerGetReviewData()
		{
			this.ID = ProtocolID.C2M_GamblerGetReviewData;
		}

		/// <summary>
		/// Created up front so a new instance can be packed or printed without assigning it.
		/// </summary>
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
			// The record is written without its own ID, and UnpackMembers reads it with false to
			// match.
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
			// The offset just past the schedule record.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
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
			text = text + "{" + this.casinoTimeData.ToString() + "},";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string succeeds and leaves casinoTimeData untouched.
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
				// Skips to just after the first "}," so the record parse starts at its own opening
				// brace.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseProtocol<DB_CASINO_SCHEDULE_DATA>(ref p, out this.casinoTimeData))
			{
				return false;
			}
			return true;
		}
	}
}
