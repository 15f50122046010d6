/*
 * Carries one signed 64-bit login ID and moves it between binary and text forms after the base
 * class's members. DefaultPack and DefaultUnpack build or read the whole buffer, with an optional
 * leading 32-bit protocol ID. They hand the field work to PackMembers and UnpackMembers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_DisconnectClient:ProtocolBase
	{
		public long        login_id=0;

		public M2A_DisconnectClient()
		{
			ID =  ProtocolID.M2A_DisconnectClient;

		}




		#region Serialization & Deserialization

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The ID is present only with packID, and the reader must pass the same choice as
				// unpackID.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			packer.Pack_int64(login_id);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// The Index left after reading login_id is kept in UnpackedIndex.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			login_id =  Unpacker.Get_int64();
		}

		#endregion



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

			// The value is written as hex: login_id 4660 prints as "1234,", and a negative ID
			// prints in its 16-digit two's-complement form.
			s += login_id.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // Empty text succeeds with login_id unchanged.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Moves past the "}," that closes the base part before login_id is read.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			if( ! ParseLong( ref p, ref login_id ) )
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
