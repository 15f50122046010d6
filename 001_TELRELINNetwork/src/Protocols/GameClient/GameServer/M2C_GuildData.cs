/*
 * Carries a short guild summary of guild ID, name, leader ID and level, a subset of the fields
 * GuildInfo holds. It packs and unpacks them after the base class's members and prints and parses
 * them as comma-separated hex text in the same order. Empty acts as a factory for a zeroed
 * instance.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GuildData:ProtocolBase
	{
		public long       lGid=0;
		/// <summary>
		/// Has no initializer, so pName is null unless it is set, unpacked, parsed or created
		/// through Empty.
		/// </summary>
		public string pName;
		public long       lLeader=0;
		public byte       cLevel=0;

		public M2C_GuildData()
		{
			ID =  ProtocolID.M2C_GuildData;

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
			// The order is guild ID, name, leader ID, then level, and UnpackMembers reads them
			// back in that order.
			packer.Pack_int64(lGid);
			packer.Pack_string(pName);
			packer.Pack_int64(lLeader);
			packer.Pack_byte(cLevel);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// The unpacker's Index after cLevel is kept in UnpackedIndex.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			lGid =  Unpacker.Get_int64();
			pName =  Unpacker.Get_string();
			lLeader =  Unpacker.Get_int64();
			cLevel =  Unpacker.Get_byte();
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

			// pName is appended as it is, while lGid 300 and level 5 print as "12c," and "5,".
			s += lGid.ToString("x") + ",";
			s += pName + ",";
			s += lLeader.ToString("x") + ",";
			s += cLevel.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // Empty text counts as success and leaves all four fields as they were.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Skips past the first "}," so that lGid is read from the text after the base
                // part.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			// Fields are read in print order, and the first failure ends parsing with false.
			if( ! ParseLong( ref p, ref lGid ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref pName ) )
			{
				return false;
			}
			if( ! ParseLong( ref p, ref lLeader ) )
			{
				return false;
			}
			if( ! ParseByte( ref p, ref cLevel ) )
			{
				return false;
			}

			return true;
		}

		#endregion

        /// <summary>
        /// Builds a new instance on every read, so a caller can change the returned object without
        /// affecting later ones. pName is set to empty text rather than left null, and the
        /// constructor sets the ID.
        /// </summary>
        static public M2C_GuildData Empty 
        {
            get
            {
                M2C_GuildData pPlayerGuildData = new M2C_GuildData();
                pPlayerGuildData.lGid = 0;
                pPlayerGuildData.pName = string.Empty;
                pPlayerGuildData.lLeader = 0;
                pPlayerGuildData.cLevel = 0;
                return pPlayerGuildData;
            }
            
        }
	};


}
