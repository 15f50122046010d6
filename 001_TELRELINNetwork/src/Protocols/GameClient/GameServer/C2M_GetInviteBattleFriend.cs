/*
 * Defines a request that carries one 64-bit value, and a reply that carries an array of friend
 * records followed by a 64-bit value. Each message can turn itself into bytes and back, and into
 * comma-separated text and back. DefaultPack optionally writes the 32-bit protocol ID and then
 * calls PackMembers, which writes the base fields before this class's fields. DefaultUnpack
 * mirrors this: it optionally reads the ID, reads the fields through UnpackMembers in the same
 * order, and keeps the reader's final position in UnpackedIndex.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetInviteBattleFriend : ProtocolBase
    {
        //Client Members
        public Int64 stamp;

		public C2M_GetInviteBattleFriend() { ID = ProtocolID.C2M_GetInviteBattleFriend; }
		public override void DefaultPack(bool packID)
		{
			// A fresh packer is made on each call, so Data is rebuilt from the current field
			// values rather than added to an earlier buffer.
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            packer.Pack_int64(stamp);
		}

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				// The ID is read only when the sender packed it too; if packID and unpackID
				// disagree, every later field is read four bytes off.
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            stamp = Unpacker.Get_int64(); 
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				// The base text is wrapped in braces so DefaultParse can find where it ends; with
				// an empty base and a stamp of 255 the result is "{},ff,".
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += stamp.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			// An empty string counts as success and leaves stamp unchanged.
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				// Skips past the first "}," so that parsing resumes at this class's first field.
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            if (!ProtocolBase.ParseLong(ref p, ref stamp))
			{
				return false;
			}
			return true; 
		}
    }

	public class M2C_GetInviteBattleFriend : ProtocolBase
    {
        //Server Member

        public CLIENT_FRIEND_DATA[] Friends;
        public Int64 stamp;

        public M2C_GetInviteBattleFriend()
		{
            ID = ProtocolID.M2C_GetInviteBattleFriend;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32( (uint)ID ); 
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            packer.PackArray(Friends);
            packer.Pack_int64(stamp);
		}

		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
            base.UnpackMembers(ref Unpacker);
            // The array is read before stamp, matching PackMembers; changing the order on one side
            // alone shifts where stamp is read from.
            Friends = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            stamp = Unpacker.Get_int64(); 
		}
		
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if( p != string.Empty )
			{
				p = "{" + p + "}" + ",";
			}
			else
			{
				p = "{}" + ",";
			}
			p += ProtocolBase.ArrayToString(Friends) + ",";
			p += stamp.ToString("x") + ",";
			return p;
		}
		public override bool DefaultParse( ref string p )
		{
			if( p == string.Empty )
			{
				return true;
			}
			if( p[ 0 ] == '{' )
			{
				p = p.Substring( 1 );
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
				int pos = p.IndexOf( "}," );
				if( pos >= 0 )
				{
					p = p.Substring( pos + 2 );
				}
			}
            // Friends is an out argument, so this call always reassigns it, even when it returns
            // false.
            if (!ProtocolBase.ParseArray<CLIENT_FRIEND_DATA>(ref p, out Friends))
            {
                return false;
            }
            if (!ProtocolBase.ParseLong(ref p, ref stamp))
			{
				return false;
			}
			return true; 
		}
    }
}
