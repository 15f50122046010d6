/*
 * Carries an event name, a vitem ID, a one-byte result and a 64-bit endpoint ID, and turns them
 * into a binary buffer or comma-separated hex text and back. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers, which write and read the base class's members first and then the
 * four fields in one fixed order. Both sides must agree on that order and on whether the ID prefix
 * is present.
 */
using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetVitem : ProtocolToClient 
    {
	public ulong EndPointID=0;
	public string pEventName = string.Empty;
	public uint	uVitemID=0;
	public byte cSendVitemCardnoResult=0;

		public A2M_GetVitem()
		{
			ID =  ProtocolID.A2M_GetVitem;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// With packID set, the protocol ID leads the buffer as a 32-bit value, so the
				// reader must pass unpackID set as well or the fields would be read starting at
				// the ID bytes.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			// The base members go first on the wire, and UnpackMembers reads them back first.
			base.PackMembers( ref packer );
			packer.Pack_uint64(EndPointID);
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

			// Keeps the unpacker's Index after the last member, which records how far reading got
			// in UnpackData.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			EndPointID = Unpacker.Get_uint64();
			pEventName = Unpacker.Get_string();
			uVitemID = Unpacker.Get_uint32();
			cSendVitemCardnoResult = Unpacker.Get_byte();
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

			// Numbers are written in lowercase hex: EndPointID 255, name "ev", uVitemID 16 and
			// result 1, with empty base text, give "{},ff,ev,10,1,".
			s += EndPointID.ToString("x") + ",";
			s += pEventName + ",";
			s += uVitemID.ToString("x") + ",";
			s += cSendVitemCardnoResult.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            // Empty input counts as success and leaves every field unchanged.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Skips past the first "}," after the base part, so the fields are read from the
                // text after the closing brace.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
            // Fields are read in DefaultToString's order, and the first one that fails ends
            // parsing with false.
            if (!ParseULong(ref p, ref EndPointID))
			{
				return false;
			}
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
