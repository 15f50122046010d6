/*
 * Carries two bytes, an IP string and a 16-bit port, and converts them to and from a binary buffer
 * and comma-separated text after the base class's members. None of the four fields has an
 * initializer, so pIP is null until it is set, unpacked or parsed.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_Login : ProtocolBase
    {
        public byte cSet;
        public byte cSubset;
        public string pIP;
        public ushort wPort;

	public M2A_Login()
	{
		ID =  ProtocolID.M2A_Login;
	}

	public override void DefaultPack(bool packID)
	{
		BinaryPacker packer = new BinaryPacker();
		if (packID == true)
		{
			// The 32-bit ID is written only when packID is true, and the reader must mirror it
			// with unpackID.
			packer.PackU32( (UInt32)(ID) );
		}
		PackMembers( ref packer );

		Data = packer.GetBuffer();
	}

	public override void PackMembers( ref BinaryPacker packer )
	{
		base.PackMembers( ref packer );
		// The order is byte, byte, string, then the 16-bit port, and UnpackMembers reads them in
		// that order.
		packer.Pack_byte(cSet);
		packer.Pack_byte(cSubset);
		packer.Pack_string(pIP);
		packer.Pack_uint16(wPort);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID == true)
		{
			ID = (ProtocolID)unpacker.GetU32( );
		}
		UnpackMembers( ref unpacker );

		// The unpacker's Index after wPort is stored in UnpackedIndex.
		UnpackedIndex = unpacker.Index;
	}

	public override void UnpackMembers( ref BinaryUnpacker Unpacker )
	{
		base.UnpackMembers( ref Unpacker );
		cSet = Unpacker.Get_byte();
		cSubset = Unpacker.Get_byte();
		pIP = Unpacker.Get_string();
		wPort = Unpacker.Get_uint16();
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

		// Every field except pIP is written in hex: cSet 1, cSubset 2, pIP "host" and wPort 8080
		// give "1,2,host,1f90," after the base text.
		s += cSet.ToString("x") + ",";
		s += cSubset.ToString("x") + ",";
		s += pIP + ",";
		s += wPort.ToString("x") + ",";
		return s;
	}

	public override bool DefaultParse( ref string p )
	{
        if (p == string.Empty)
        {
            // Empty text is success with nothing changed.
            return true;
        }
        if (p[0] == '{')
        {
            p = p.Substring(1);
            if (false == base.DefaultParse(ref  p))
            {
                return false;
            }

            // Skips to just after the first "}," so that cSet is read from the text after the base
            // part.
            int index0 = p.IndexOf("},");
            if (index0 >= 0)
            {
                p = p.Substring(index0 + 2);
            }
        }
		if( ! ParseByte( ref p, ref cSet ) )
		{
			return false;
		}
		if( ! ParseByte( ref p, ref cSubset ) )
		{
			return false;
		}
		if( ! ParseString( ref p, ref pIP ) )
		{
			return false;
		}
		// wPort comes last, as in the packed and printed forms.
		if( ! ParseUShort( ref p, ref wPort ) )
		{
			return false;
		}


		return true;
	}

	#endregion

    };


}
