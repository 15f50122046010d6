/*
 * Describes one guild message record: its message, guild and account numbers, a time value, the
 * content text, the sender name and the sender's main hero data. The binary layout is four 64-bit
 * numbers, two strings and a nested hero record. DefaultToString and DefaultParse walk the fields
 * in the same order. Changing the field order in one of the four methods without the others breaks
 * the round trip.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class GuildMsgObj : ProtocolBase
	{
		public long		msg_id      = 0;
		public long		lGid		= 0;
		public long		lAid		= 0;
		public long		lTime		= 0;
		public string	pContent	= string.Empty;
		public string 	pName		= string.Empty;
		/// <summary>
		/// Created up front so the nested record is not null on a new instance; UnpackMembers and
		/// DefaultParse replace it.
		/// </summary>
		public DB_HERO_DATA mainHero= new DB_HERO_DATA();

		public GuildMsgObj()
		{
			ID = ProtocolID.GuildMsgObj;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The four 64-bit values are packed in the order msg_id, lGid, lAid, lTime and must be
			// read back in that order, since nothing in the buffer labels them.
			packer.Pack_int64(msg_id);
			packer.Pack_int64(lGid);
			packer.Pack_int64(lAid);
			packer.Pack_int64(lTime);
			packer.Pack_string(pContent);
			packer.Pack_string(pName);
			packer.PackProtocolBase(mainHero);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			msg_id		= Unpacker.Get_int64();
			lGid		= Unpacker.Get_int64();
			lAid		= Unpacker.Get_int64();
			lTime		= Unpacker.Get_int64();
			pContent	= Unpacker.Get_string();
			pName 		= Unpacker.Get_string();
			mainHero	= Unpacker.GetProtocolBase<DB_HERO_DATA>();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			// Each number goes out as hex, so an lTime of 4096 prints as "1000".
			retval += (msg_id.ToString("x")) + ",";
			retval += (lGid.ToString("x")) + ",";
			retval += (lAid.ToString("x")) + ",";
			retval += (lTime.ToString("x")) + ",";
			retval += (pContent) + ",";
			retval += (pName) + ",";
			// The hero record is wrapped in a "{...}," block, the form that ParseProtocol is
			// called on in DefaultParse.
			retval += (("{" + mainHero.ToString()) + "},");
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}

			if (!ProtocolBase.ParseLong(ref p, ref msg_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref lGid))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref lAid))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref lTime))
			{
				return false;
			}

			if (!ProtocolBase.ParseString(ref p, ref pContent))
			{
				return false;
			}

			if (!ProtocolBase.ParseString(ref p, ref pName))
			{
				return false;
			}

			if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out mainHero))
			{
				return false;
			}

			return true;
		}
	}
}
