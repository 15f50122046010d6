/*
 * Carries an event name, a vitem ID and a one-byte result, the same three values as A2M_GetVitem
 * without its endpoint ID, and converts them to and from binary and comma-separated text. Each
 * conversion handles the base class's members first and then the three fields in one shared order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetVitem:ProtocolBase
	{
		
		/// <summary>
		/// Starts as empty text, and the numbers start at zero, so a fresh message holds no null
		/// field.
		/// </summary>
		public string pEventName = string.Empty;
		public uint       uVitemID=0;
		public byte       cSendVitemCardnoResult=0;

		public M2C_GetVitem() 
		{
			ID =  ProtocolID.M2C_GetVitem;
		}

		#region Serialization & Deserialization

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The 32-bit ID prefix is written only when packID is true.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// The order is name, ID, then result, and UnpackMembers must match it.
			packer.Pack_string(pEventName);
			packer.Pack_uint32(uVitemID);
			packer.Pack_byte(cSendVitemCardnoResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// UnpackedIndex receives the unpacker's Index after the result byte is read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			pEventName =  Unpacker.Get_string();
			uVitemID =  Unpacker.Get_uint32();
			cSendVitemCardnoResult =  Unpacker.Get_byte();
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

			// uVitemID 4096 and result 2 print as "1000," and "2," after the event name text.
			s += pEventName + ",";
			s += uVitemID.ToString("x") + ",";
			s += cSendVitemCardnoResult.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // Empty input returns true with the fields unchanged.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Jumps past the first "}," that ends the base part.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			// Fields are read in print order, and parsing stops with false at the first failure.
			if( ! ParseString( ref p, ref pEventName ) )
			{
				return false;
			}
			if( ! ParseUInt( ref p, ref uVitemID ) )
			{
				return false;
			}
			if( ! ParseByte( ref p, ref cSendVitemCardnoResult ) )
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
