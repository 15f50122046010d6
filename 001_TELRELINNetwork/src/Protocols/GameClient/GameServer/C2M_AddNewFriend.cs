/*
 * Carries a single int64, lInviteID, after the base members, in both byte and text form.
 * DefaultPack calls PackMembers, and DefaultUnpack calls UnpackMembers; the two must agree that
 * lInviteID follows the base members directly. DefaultToString writes the value in hex, and
 * DefaultParse reads it back in the same position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AddNewFriend : ProtocolBase
    {
        public C2M_AddNewFriend()
        {
            ID = ProtocolID.C2M_AddNewFriend;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // The packer is built fresh on every call, and its final buffer replaces Data.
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
            // Apart from the base members and the optional ID, the whole body is these eight
            // bytes.
            packer.Pack_int64(lInviteID);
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
            // Stores the position after lInviteID, so a caller can check how much of UnpackData
            // this message used.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lInviteID = Unpacker.Get_int64();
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
            // For example, lInviteID 4096 is written as "1000,", and a negative value such as -1
            // as "ffffffffffffffff,".
            str += lInviteID.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // A leading brace means the base section is present. Without one, the text is taken to
            // start with lInviteID.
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
            // Returns false at once if the value cannot be read, and there is nothing after it to
            // parse.
            if (!ParseLong(ref p, ref lInviteID))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public long lInviteID;
    }
}
