/*
 * Holds two int64 values, login_id and lFAid, after the base members. PackMembers writes them in
 * that order and UnpackMembers reads them back in the same order. DefaultToString writes the text
 * in that order too, and DefaultParse accepts it in that order. DefaultPack and DefaultUnpack add
 * only the optional uint32 ID and record where the data or the reading ended.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_AddNewFriend : ProtocolBase
    {
        public M2A_AddNewFriend()
        {
            ID = ProtocolID.M2A_AddNewFriend;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // Each call builds a new buffer, so repeated packing never appends to an older Data.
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
            // The two identifiers have the same type, so swapping these lines or the matching
            // reads would go unnoticed at runtime and silently exchange the values.
            packer.Pack_int64(lFAid);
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
            // UnpackedIndex points just past lFAid.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lFAid = Unpacker.Get_int64();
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
            // Trace: with an empty base string, login_id 10 and lFAid 11 print as "{},a,b,".
            str += login_id.ToString("x") + ",";
            str += lFAid.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // The base section is parsed only when the text opens with a brace. Otherwise parsing
            // starts directly at login_id.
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
            // The two longs are taken from p in the same order DefaultToString wrote them. If the
            // first fails, the second is never read.
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lFAid))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public long login_id;
        public long lFAid;
    }
}
