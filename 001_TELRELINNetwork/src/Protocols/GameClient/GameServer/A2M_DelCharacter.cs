/*
 * Defines one message holding a single 64-bit LoginID, packed after the base members and printed
 * in hex. It uses the same pack, unpack, text and parse steps as the other ProtocolBase messages.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using TELRELIN.Network.Protocols;


  public class A2M_DelCharacter : ProtocolBase
  {
    public long LoginID;

    public A2M_DelCharacter()
    {
      ID = ProtocolID.A2M_DelCharacter;
    }
    
    public override void DefaultPack(bool packID)
		{
      BinaryPacker pPacker = new BinaryPacker();
      
      if (packID) {
        pPacker.PackU32((uint)ID);
      }

      PackMembers(ref pPacker);
      
      Data = pPacker.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
      base.PackMembers(ref packer);
      
      // LoginID is the only own field, and it must stay directly after the base members to match
      // UnpackMembers.
      packer.Pack_int64(LoginID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
      BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

      if (unpackID) {
        ID = (ProtocolID)pUnpacker.GetU32();
      }

      UnpackMembers(ref pUnpacker);
      
      UnpackedIndex = pUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
      base.UnpackMembers(ref Unpacker);
      
      LoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty)
				ret = "{" + ret + "}," ;
			else
				ret = "{},";
				
      // Printed in hex, so LoginID 4096 appears as "1000,".
      ret += LoginID.ToString("x") + ",";
       
			return ret;
		}

    public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int ss = p.IndexOf("},");
				if (ss >= 0)
					p = p.Substring(ss + 2);
			}
			// A leading brace section is skipped first; the LoginID text is then parsed from what
			// remains.
			if (!ParseLong(ref p, ref LoginID)) return false;

			return true;
		}
  }
}
