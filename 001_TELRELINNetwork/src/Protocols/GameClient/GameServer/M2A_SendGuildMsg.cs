/*
 * Carries a guild message text together with a login_id number, both written after the base
 * members. The binary and text forms both put pMsg first and login_id second, and each reader must
 * follow that order.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_SendGuildMsg : ProtocolBase
	{
		public string pMsg = string.Empty;
		/// <summary>
		/// A 64-bit value, packed with Pack_int64 and printed in hex.
		/// </summary>
		public long login_id = 0;

		public M2A_SendGuildMsg()
		{
			ID = ProtocolID.M2A_SendGuildMsg;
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
			packer.Pack_string(pMsg);
			packer.Pack_int64(login_id);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			// Records the unpacker's position after login_id.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pMsg = Unpacker.Get_string();
			login_id = Unpacker.Get_int64();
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
			retval += (pMsg) + ",";
			// login_id follows as lowercase hex, so 26 prints as "1a".
			retval += (login_id.ToString("x")) + ",";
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

			// The string is read before the number, mirroring DefaultToString. If login_id fails,
			// pMsg has already been replaced.
			if (!ProtocolBase.ParseString(ref p, ref pMsg))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref login_id))
			{
				return false;
			}

			return true;
		}
	}
}
