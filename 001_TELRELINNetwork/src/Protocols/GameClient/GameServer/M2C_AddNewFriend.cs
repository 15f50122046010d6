/*
 * Carries an array of CLIENT_FRIEND_DATA records and a one-byte result code. It also defines the
 * RESULT codes, which A2M_AddNewFriend reuses for its own result byte. The bytes and the text both
 * hold the base members, then FriendDatas, then cResult, and the unpack and parse methods read
 * them back in the same order. GetAndSetResult converts between the raw byte and RESULT.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AddNewFriend : ProtocolBase
    {
        public M2C_AddNewFriend()
        {
            ID = ProtocolID.M2C_AddNewFriend;
        }
        //----------------------------------------------------------------------
        public enum RESULT : byte
        {
            OK = 0,
            IS_READY = 1,
            FRIEND_LIMIT = 2,
            INVITE_LIMLT = 3,
            DATA_ERROR = 4,
            FIND_NO = 5,
            IS_FRIEND = 6,
        };
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // Only the optional ID and this class's members are written, into a buffer that
            // becomes Data.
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
            packer.PackArray(FriendDatas);
            // The result byte comes after the array, so a reader has to get through the whole
            // array before it reaches the result.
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
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            FriendDatas = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            // Read last, matching its position in PackMembers.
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
            str += ArrayToString(FriendDatas) + ",";
            // Trace: with an empty base string and a result of IS_FRIEND, the text ends in
            // "...,6,".
            str += cResult.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input is a successful parse that changes nothing.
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
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseArray assigns FriendDatas through out. If it fails, the method returns before
            // cResult is touched.
            if (!ParseArray<CLIENT_FRIEND_DATA>(ref p, out FriendDatas))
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
        public RESULT GetAndSetResult
        {
            get
            {
                // The stored byte is cast straight to RESULT, so 6 reads as IS_FRIEND and 9 gives
                // an unnamed value.
                return (RESULT)cResult;
            }
            set
            {
                cResult = (byte)value;
            }
        }
        //----------------------------------------------------------------------
        public CLIENT_FRIEND_DATA[] FriendDatas;
        public byte cResult;
    }
}
