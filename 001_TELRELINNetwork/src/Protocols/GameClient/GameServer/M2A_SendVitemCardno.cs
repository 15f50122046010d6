/*
 * Carries a card number string, a signed 64-bit login ID and an unsigned 64-bit endpoint ID, and
 * turns them into a binary buffer or comma-separated text and back. Packing, unpacking, printing
 * and parsing all take the base members first, then pCardno, then login_id, then EndPointID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_SendVitemCardno:ProtocolBase
	{
		
		/// <summary>
		/// Has no initializer, so it is null until assigned, while the two IDs start at zero.
		/// </summary>
		public string pCardno;
		public long login_id=0;
		public ulong EndPointID=0;

		public M2A_SendVitemCardno() 
		{
            ID = ProtocolID.M2A_SendVitemCardno;
		}

		#region Serialization & Deserialization

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The ID prefix is written only when packID is true.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// The string goes first, and UnpackMembers reads it first as well.
			packer.Pack_string(pCardno);
			packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// Records the unpacker's Index after EndPointID in UnpackedIndex.
			UnpackedIndex = unpacker.Index;

			
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
		
			base.UnpackMembers( ref Unpacker );
			pCardno =  Unpacker.Get_string();
			login_id =  Unpacker.Get_int64();
			EndPointID =  Unpacker.Get_uint64();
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

			// pCardno "A1", login_id 16 and EndPointID 255 give "A1,10,ff," after the braced base
			// text.
			s += pCardno + ",";
			s += login_id.ToString("x") + ",";
			s += EndPointID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // An empty string parses as success and leaves the fields as they were.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Resumes after the first "}," so that pCardno is read from the text after the
                // base part.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
            // Fields are read in print order, and the first failure stops parsing with false.
            if (!ParseString(ref p, ref pCardno))
			{
				return false;
			}
			if( ! ParseLong( ref p, ref login_id ) )
			{
				return false;
			}
			if( ! ParseULong( ref p, ref EndPointID ) )
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
