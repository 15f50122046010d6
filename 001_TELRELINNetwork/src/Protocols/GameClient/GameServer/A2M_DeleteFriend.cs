/*
 * Serializes a friend-deletion result made of login_id, lRemoveFaid and a result byte. DefaultPack
 * and PackMembers write it to bytes, DefaultUnpack and UnpackMembers read it back, and
 * DefaultToString and DefaultParse handle text. Each pair keeps the order base, login_id,
 * lRemoveFaid, cResult, because neither the buffer nor the text names its fields. GetAndSetResult
 * reads and writes the byte as M2C_DeleteFriend.RESULT.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_DeleteFriend : ProtocolBase
    {
        public A2M_DeleteFriend()
        {
            ID = ProtocolID.A2M_DeleteFriend;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // When packID is false the buffer starts directly with the base members, so the reader
            // must pass the same flag to DefaultUnpack.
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
            // The two int64 values sit back to back, and only their order tells them apart on the
            // wire.
            packer.Pack_int64(lRemoveFaid);
            packer.Pack_byte(cResult);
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
            // Records the reader position after cResult, which marks the end of this message in
            // the input array.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lRemoveFaid = Unpacker.Get_int64();
            cResult = Unpacker.Get_byte();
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
            // Trace: with an empty base string, login_id 26, lRemoveFaid 3 and cResult 1, the text
            // is "{},1a,3,1,".
            str += login_id.ToString("x") + ",";
            str += lRemoveFaid.ToString("x") + ",";
            str += cResult.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // Text without a leading brace is read as starting at login_id, and the base fields
            // are not parsed at all.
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
            // Each Parse call consumes its part of p in turn. The first failure returns false, and
            // any fields parsed before it keep their new values.
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lRemoveFaid))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cResult))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public M2C_DeleteFriend.RESULT GetAndSetResult
        {
            get
            {
                // The byte is cast unchecked; any value from 0 to 255 produces a RESULT, named or
                // not.
                return (M2C_DeleteFriend.RESULT)cResult;
            }
            set
            {
                cResult = (byte)value;
            }
        }
        //----------------------------------------------------------------------
        public long login_id;
        public long lRemoveFaid;
        public byte cResult;
    }
}
