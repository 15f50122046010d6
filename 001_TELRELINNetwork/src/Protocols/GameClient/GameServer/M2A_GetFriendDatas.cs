/*
 * Carries a single int64 login_id after the base members. In binary form, that is the optional
 * uint32 ID, then the base members, then eight bytes for login_id. In text form, it is a braced
 * base part followed by login_id in hex. The Pack/Unpack and ToString/Parse pairs each keep that
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetFriendDatas : ProtocolBase
    {
        public M2A_GetFriendDatas()
        {
            ID = ProtocolID.M2A_GetFriendDatas;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // Passing packID false leaves the ID out, so the receiver must know the message type
            // some other way and unpack with false.
            BinaryPacker bp = new BinaryPacker();
            if (packID)
            {
                bp.PackU32((uint)ID);
            }
            PackMembers(ref bp);
            Data = bp.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Writes the only field of this class right after the base members.
            packer.Pack_int64(login_id);
        }
        //----------------------------------------------------------------------
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Tells the caller where the unpacker stopped, which is just after login_id.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }
        //----------------------------------------------------------------------
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
            {
                str = "{" + str + "},";
            }
            else
            {
                str = "{},";
            }
            // Hex output is lowercase with no prefix, for example 43981 becomes "abcd,".
            str += login_id.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            // Returns true for empty text without touching login_id.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // Moves p past the first "}," so that ParseLong starts at the login_id text.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public long login_id;
    }
}
