/*
 * Defines a message that carries nothing beyond its ID and base class members. All four
 * serialization methods handle the optional ID or the brace block and otherwise defer to the base.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_ResetDiary : ProtocolToClient
	{
		public A2M_ResetDiary()
		{
			ID = ProtocolID.A2M_ResetDiary;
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
		}
		/// <summary>
		/// Pass the same unpackID value that was used as packID; otherwise the first four bytes are
		/// misread as either the ID or base data.
		/// </summary>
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
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			// An empty string counts as success and leaves the object unchanged.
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

			return true;
		}
	}
}
