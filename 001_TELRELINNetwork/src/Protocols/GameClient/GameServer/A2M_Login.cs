/*
 * Holds an acknowledgement flag, a server byte and two arrays of AccChargeGift and ShoppingCharge
 * entries, and moves them between a binary buffer and comma-separated text. Packing and unpacking
 * pass one packer or unpacker through the base members and then through the four fields in a fixed
 * order. The text methods keep the same order, with the base text in braces first.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_Login:ProtocolBase
	{
		public bool bAck=false;
		public byte cServer=0;
		/// <summary>
		/// Both arrays start empty rather than null, so a freshly built message holds zero entries
		/// of each kind.
		/// </summary>
		public AccChargeGift[] accChargeGifts = new AccChargeGift[0];
		public ShoppingCharge[] accShoppingCharges = new ShoppingCharge[0];

		public A2M_Login()
		{
			ID =  ProtocolID.A2M_Login;

		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The 32-bit ID prefix is optional, and the unpacking side must use the matching
			// unpackID flag.
			if (packID == true)
			{
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			packer.Pack_boolean(bAck);
			packer.Pack_byte(cServer);
			// The arrays go after the two scalars, and UnpackMembers reads them back as
			// ProtocolBase-derived element types in the same order.
			packer.PackArray(accChargeGifts);
			packer.PackArray(accShoppingCharges);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// UnpackedIndex keeps the unpacker's Index once every member is read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			bAck = Unpacker.Get_boolean();
			cServer = Unpacker.Get_byte();
			accChargeGifts = Unpacker.GetArray_ProtocolBase<AccChargeGift>();
			accShoppingCharges = Unpacker.GetArray_ProtocolBase<ShoppingCharge>();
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

			// bAck is written as 1 or 0, cServer in hex, and each array through ArrayToString;
			// bAck true and cServer 12, with empty base text, start the text as "{},1,c,".
			s += (bAck ? "1,":"0,");
			s += cServer.ToString("x") + ",";
			s += ArrayToString(accChargeGifts) + ",";
			s += ArrayToString(accShoppingCharges) + ",";
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            // An empty string parses as success with nothing changed.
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

                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			if( ! ParseBool( ref p, ref bAck ) )
			{
				return false;
			}
			if( ! ParseByte( ref p, ref cServer ) )
			{
				return false;
			}
			// As out arguments, both arrays must be assigned by ParseArray even when it returns
			// false.
			if (!ParseArray<AccChargeGift>(ref p, out accChargeGifts))
			{
				return false;
			}
			if (!ParseArray<ShoppingCharge>(ref p, out accShoppingCharges))
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
