/*
 * Defines three messages that share one byte naming the kind of update. The first holds only that
 * byte; the second holds event records, the byte and two 32-bit counts; the third holds the byte,
 * a 64-bit value, an array of invite reward records, a string and a second byte. Each message
 * follows the same pattern: DefaultPack optionally prefixes the protocol ID and calls PackMembers,
 * and DefaultUnpack reverses this through UnpackMembers. DefaultToString and DefaultParse give a
 * comma-separated text form with the base fields in braces. In each class, the write and read
 * methods for bytes and for text must keep the same field order.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UpdateQuest : ProtocolBase
    {
        //Client Members

        public enum RESULT : byte
        {
            MAP = 0,
			ACCOUNT = 1,

        }
        /// <summary>
        /// Packed as a single byte, so only values 0 to 255 travel; in text it is written in hex.
        /// </summary>
        public byte update_type;

        public C2M_UpdateQuest()
        {
            ID = ProtocolID.C2M_UpdateQuest;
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
            packer.Pack_byte(update_type);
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
            // The only field read after the base fields, so it must stay the only field written
            // after them in PackMembers.
            update_type = Unpacker.Get_byte(); 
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
			// The text form is hex; an update_type of 10 becomes "a,".
			p += update_type.ToString("x") + ",";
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
            if (!ProtocolBase.ParseByte(ref p, ref update_type))
			{
				return false;
			}
			return true; 
		}
    }

	/// <summary>
	/// Derives from ProtocolToClient rather than ProtocolBase; the base pack, unpack, text and
	/// parse calls still run before this class's fields.
	/// </summary>
	public class A2M_UpdateQuest : ProtocolToClient
    {
        //Server Member
        public byte update_type;
        public int nInviteNum;//剩余可邀请次数
        public int nIniteeNum;//今天已邀请过的次数
        /// <summary>
        /// Starts as an empty array rather than null; UnpackMembers and DefaultParse replace it
        /// with the array they read.
        /// </summary>
        public BKEventClient[] bkEventClient = new BKEventClient[0];
  

        public A2M_UpdateQuest()
		{
            ID = ProtocolID.A2M_UpdateQuest;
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
            // The events are written first, ahead of update_type, even though they are declared
            // last; UnpackMembers, DefaultToString and DefaultParse all use this same order.
            packer.PackArray(bkEventClient);
            packer.Pack_byte(update_type);
            packer.Pack_int32(nInviteNum);
            packer.Pack_int32(nIniteeNum);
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
            bkEventClient = Unpacker.GetArray_ProtocolBase<BKEventClient>();

            update_type = Unpacker.Get_byte();
            // The counts are read in the order they were packed, inviteNum then IniteeNum;
            // swapping them would silently exchange the two values.
            nInviteNum = Unpacker.Get_int32();
            nIniteeNum = Unpacker.Get_int32();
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
			p += ProtocolBase.ArrayToString(bkEventClient) + ",";

			p += update_type.ToString("x") + ",";
			// Each count is hex; an nInviteNum of 16 is written as "10,".
			p += nInviteNum.ToString("x") + ",";
			p += nIniteeNum.ToString("x") + ",";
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
			// The array comes first in the text as well, matching DefaultToString.
			if (!ProtocolBase.ParseArray<BKEventClient>(ref p, out bkEventClient))
			{
				return false;
			}

            if (!ProtocolBase.ParseByte(ref p, ref update_type))
            {
                return false;
            }
            if (!ProtocolBase.ParseInt(ref p, ref nInviteNum))
            {
                return false;
            }
            // Returns false as soon as any field fails; fields parsed before the failure keep
            // their new values.
            if (!ProtocolBase.ParseInt(ref p, ref nIniteeNum))
            {
                return false;
            }
			return true; 
		}
    }

    public class M2A_UpdateQuest : ProtocolToClient
    {
        //Server Member
        public byte update_type;
		public Int64 lCreateTime;
		public byte cPlatform;
        /// <summary>
        /// Starts empty rather than null and is replaced whenever the message is unpacked or
        /// parsed.
        /// </summary>
        public DB_InviteReward[] InviteeRewardData = new DB_InviteReward[0];
        /// <summary>
        /// Starts as String.Empty rather than null; in text it is written as is, not in hex like
        /// the numeric fields.
        /// </summary>
        public String pName = String.Empty;

		public M2A_UpdateQuest()
		{
            ID = ProtocolID.M2A_UpdateQuest;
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

		/// <summary>
		/// The order is update_type, lCreateTime, rewards, pName, cPlatform, which differs from the
		/// declaration order where cPlatform comes before the array; the unpack and text methods
		/// follow this packed order.
		/// </summary>
		public override void PackMembers( ref BinaryPacker packer )
		{
            base.PackMembers(ref packer);
            packer.Pack_byte(update_type);
			packer.Pack_int64(lCreateTime);
            packer.PackArray(InviteeRewardData);
            packer.Pack_string(pName);
			packer.Pack_byte(cPlatform);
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
            update_type = Unpacker.Get_byte();
			lCreateTime = Unpacker.Get_int64();
            InviteeRewardData = Unpacker.GetArray_ProtocolBase<DB_InviteReward>();
            pName = Unpacker.Get_string();
			cPlatform = Unpacker.Get_byte();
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
			p += update_type.ToString("x") + ",";
			// lCreateTime is written in hex, so 4096 appears as "1000,".
			p += lCreateTime.ToString("x") + ",";
            p += ProtocolBase.ArrayToString(InviteeRewardData) + ",";
            p += pName + ",";
			p += cPlatform.ToString("x") + ",";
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
            if (!ProtocolBase.ParseByte(ref p, ref update_type))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref lCreateTime))
			{
				return false;
			}
            if (!ProtocolBase.ParseArray<DB_InviteReward>(ref p, out InviteeRewardData))
            {
                return false;
            }

            // ParseString takes pName by ref and parses it between the reward array and cPlatform,
            // the same position as in DefaultToString.
            if (!ProtocolBase.ParseString(ref p, ref pName))
            {
                return false;
            }
			if (!ProtocolBase.ParseByte(ref p, ref cPlatform))
			{
				return false;
			}

            return true; 
		}
    }
}
