/*
 * Carries a login ID, a creation time, a 64-bit endpoint ID, a platform byte, an array of uint
 * event IDs, a name and a device ID string. The binary and text forms share one field order, which
 * starts with the event ID array and differs from the order the fields are declared in.
 * PackMembers sets that sequence, and UnpackMembers, DefaultToString and DefaultParse must follow
 * it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GetEventVitem:ProtocolBase 
	{
		public long       login_id=0;
		public long		  lCreateTime=0;
		public ulong EndPointID=0;
		public byte		cPaltform=0;
		/// <summary>
		/// Starts empty, so an unset message carries zero event IDs rather than null.
		/// </summary>
		public uint[]		uBKEventID = new uint[0];
		public string pName = string.Empty;
		public string uDeviceID = string.Empty;

		public M2A_GetEventVitem()
		{
			ID =  ProtocolID.M2A_GetEventVitem;

		}

		#region Serialization & Deserialization


		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The 32-bit ID header is written only when packID is true.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// uBKEventID is written before the scalar fields even though it is declared after
			// them, and UnpackMembers reads it first to match.
			packer.PackArray(uBKEventID);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lCreateTime);
			packer.Pack_uint64(EndPointID);
			packer.Pack_string(pName);
			packer.Pack_byte(cPaltform);
			packer.Pack_string(uDeviceID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// UnpackedIndex keeps the unpacker's Index after uDeviceID is read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			uBKEventID = Unpacker.GetArray_uint32();
			login_id = Unpacker.Get_int64();
			lCreateTime = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
			pName = Unpacker.Get_string();
			cPaltform = Unpacker.Get_byte();
			uDeviceID = Unpacker.Get_string();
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
			// The array text comes first; then login_id 26 and lCreateTime 255 print as "1a," and
			// "ff,", ahead of the endpoint ID.
			s += ArrayToString(uBKEventID) + ",";
			s += login_id.ToString("x") + ",";
			s += lCreateTime.ToString("x") + ",";
			s += EndPointID.ToString("x") + ",";
			// Strings are appended as they are, while the numbers, including cPaltform, are
			// written in hex.
			s += pName + ",";
			s += cPaltform.ToString("x") + ",";
			s += uDeviceID + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // Empty input is accepted with all fields unchanged.
                return true;
            }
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
			// The array comes first, as in PackMembers and DefaultToString, and as an out argument
			// it is reassigned here.
			if (!ParseArray(ref p, out uBKEventID))
			{
				return false;
			}
			// The remaining fields follow print order, and the first one that fails ends parsing
			// with false.
			if( ! ParseLong( ref p, ref login_id ) )
			{
				return false;
			}
			if( ! ParseLong( ref p, ref lCreateTime ) )
			{
				return false;
			}
			if( ! ParseULong( ref p, ref EndPointID ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref pName ) )
			{
				return false;
			}
			if( ! ParseByte( ref p, ref cPaltform ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref uDeviceID ) )
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
