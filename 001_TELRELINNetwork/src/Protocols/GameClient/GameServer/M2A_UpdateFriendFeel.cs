/*
 * Sends login_id, lFAid and an int32 feel value after the base members. The binary layout is
 * int64, int64, int32, written by PackMembers and read back in the same order by UnpackMembers.
 * DefaultToString prints the three values in hex, and DefaultParse reads them in the same
 * sequence. Any change to the field order must be made in all four methods together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_UpdateFriendFeel : ProtocolBase
    {
        public M2A_UpdateFriendFeel()
        {
            ID = ProtocolID.M2A_UpdateFriendFeel;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // The ID prefix is optional. With packID false, the buffer starts with the base
            // members.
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
            packer.Pack_int64(login_id);
            packer.Pack_int64(lFAid);
            // feel takes four bytes, unlike the two eight-byte identifiers before it.
            packer.Pack_int32(feel);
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
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lFAid = Unpacker.Get_int64();
            // The read widths 64, 64 and 32 bits must mirror PackMembers, or every field after the
            // mismatch is wrong.
            feel = Unpacker.Get_int32();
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
            str += login_id.ToString("x") + ",";
            str += lFAid.ToString("x") + ",";
            // Negative values print in two's-complement hex, for example feel -1 becomes
            // "ffffffff," and feel 20 becomes "14,".
            str += feel.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // If the text has no leading brace, the base fields are skipped and reading starts at
            // login_id.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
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
            if (!ParseLong(ref p, ref lFAid))
            {
                return false;
            }
            // This is the last field. Returning true afterwards leaves any remaining text in p for
            // the caller.
            if (!ParseInt(ref p, ref feel))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public long login_id;
        public long lFAid;
        public int feel;
    }
}
