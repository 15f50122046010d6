/*
 * Carries an array of DB_HERO_DATA records, and packs, unpacks, prints and parses it after the
 * base class's members. Each pair of methods uses the same order: the base part first, then the
 * array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_DeleteHero:ProtocolBase 
	{
		/// <summary>
		/// Has no initializer, so it stays null until the caller, UnpackMembers or DefaultParse
		/// assigns it.
		/// </summary>
		public DB_HERO_DATA[] HeroDatas;

		public M2A_DeleteHero()
		{
			ID =  ProtocolID.M2A_DeleteHero;

		}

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
			packer.PackArray(HeroDatas);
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
			// Replaces HeroDatas with the array read from the buffer.
			HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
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

			// The text from ArrayToString follows the braced base text and ends with a comma.
			s += ArrayToString(HeroDatas) + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            if (p == string.Empty)
            {
                // Empty input returns true without touching HeroDatas.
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
			// As an out argument, HeroDatas is assigned by ParseArray whatever it returns.
			if (!ParseArray<DB_HERO_DATA>(ref p, out HeroDatas))
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
