/*
 * Wraps a single array of ServerSet entries for binary and text transport, placing it after the
 * base class's members in both forms. The pack, unpack, print and parse methods each handle the
 * base part first and the array second, so all four must stay in step.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_ServerSet:ProtocolBase
	{
		/// <summary>
		/// Defaults to an empty array, so an unfilled message has zero entries instead of null.
		/// </summary>
		public ServerSet[] ServerSets = new ServerSet[0];

		public A2M_ServerSet()
		{
			ID =  ProtocolID.A2M_ServerSet;

		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The 32-bit ID prefix is optional, mirrored by unpackID on the reading side.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			packer.PackArray(ServerSets);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			// Rebuilds the array from the buffer, replacing whatever the field held.
			ServerSets = Unpacker.GetArray_ProtocolBase<ServerSet>();
		}

		#region ToString & Parse

		public override string DefaultToString()
		{
			string s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "},";
            }
            else
            {
                s = "{},";
            }

			// With empty base text, the output is "{}," followed by ArrayToString's text for the
			// array and a trailing comma.
			s += ArrayToString(ServerSets) + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                return true;
            }
            // A leading brace marks the base part, which is handed to base.DefaultParse before
            // parsing skips past the first "},".
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			// As an out argument, ServerSets is assigned by this call whether or not it succeeds.
			if (!ParseArray<ServerSet>(ref p, out ServerSets))
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
