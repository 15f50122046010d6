/*
 * Carries the result of a random-friend lookup. The fields are login_id, a uint64 EndPointID, an
 * array of CLIENT_FRIEND_DATA records in RandomFriends, and a one-byte cOpenWhat. PackMembers and
 * UnpackMembers keep the order base members, login_id, EndPointID, RandomFriends, cOpenWhat, and
 * DefaultToString and DefaultParse keep the same order in text. cOpenWhat uses the OPEN_WHAT enum
 * defined in C2M_GetRandomFriend. The byte sent in that message can therefore be carried back here
 * and read through GetAndSetOpenWhat.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetRandomFriend : ProtocolBase
    {
        public M2C_GetRandomFriend()
        {
            ID = ProtocolID.M2C_GetRandomFriend;
        }
        
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // The packID flag decides whether the uint32 ID comes before the base members. The
            // unpacking side has to use the same choice.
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
            // EndPointID is unsigned, so it is packed with Pack_uint64 and read with Get_uint64
            // rather than the signed variants used for login_id.
            packer.Pack_uint64(EndPointID);
            packer.PackArray(RandomFriends);
            // cOpenWhat comes last, after the variable-length array, so its byte offset depends on
            // how many records RandomFriends holds.
            packer.Pack_byte(cOpenWhat);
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
            // UnpackedIndex lands after cOpenWhat, the last field.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            RandomFriends = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            cOpenWhat = Unpacker.Get_byte();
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
            // An unsigned value prints without a sign, for example EndPointID 4294967296 becomes
            // "100000000,".
            str += EndPointID.ToString("x") + ",";
            str += ArrayToString(RandomFriends) + ",";
            str += cOpenWhat.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // Text that starts with a brace carries base fields. They are parsed, and p is then
            // cut just past the first "}," it contains.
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
            // ParseULong is used here to match the field's unsigned type, and the order of the
            // four parses follows DefaultToString.
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            // RandomFriends is assigned through out. On failure the method returns false before
            // cOpenWhat is read.
            if (!ParseArray<CLIENT_FRIEND_DATA>(ref p, out RandomFriends))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cOpenWhat))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public C2M_GetRandomFriend.OPEN_WHAT GetAndSetOpenWhat
        {
            get
            {
                // The byte is cast without a range check, so only 0 and 1 map to named OPEN_WHAT
                // values.
                return (C2M_GetRandomFriend.OPEN_WHAT)cOpenWhat;
            }
            set
            {
                // Narrowing the int-based enum to a byte keeps only the low eight bits, which
                // holds both defined values unchanged.
                cOpenWhat = (byte)value;
            }
        }
        //----------------------------------------------------------------------
        public long login_id;
        public ulong EndPointID;
        public CLIENT_FRIEND_DATA[] RandomFriends;
        public byte cOpenWhat;
    }
}
