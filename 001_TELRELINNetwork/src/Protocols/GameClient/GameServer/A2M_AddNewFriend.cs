/*
 * Moves a friend-add result between object fields, a byte buffer and a comma-separated text form.
 * The result holds an int64 login_id, one CLIENT_FRIEND_DATA record and a one-byte result code.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers. Those two must handle fields
 * in the same order: base members, login_id, FriendData, cResult. DefaultToString and DefaultParse
 * follow that same order in text, with the base part inside braces first. GetAndSetResult views
 * the result byte as M2C_AddNewFriend.RESULT, so this message and that one share one set of codes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_AddNewFriend : ProtocolBase
    {
        public A2M_AddNewFriend()
        {
            ID = ProtocolID.A2M_AddNewFriend;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // A fresh packer per call means Data always holds only this message; the uint32 ID
            // goes first only when packID is true.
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
            // FriendData is written with the false flag and UnpackMembers reads it with false too;
            // if the two calls disagree, cResult is read from the wrong bytes.
            packer.PackProtocolBase(FriendData,false);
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
            // UnpackedIndex keeps the unpacker's position after cResult, so a caller can tell
            // where this message ended inside UnpackData.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            FriendData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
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
            // Numbers are written as hex with no prefix: login_id 255 becomes "ff," and cResult 6
            // becomes "6,".
            str += login_id.ToString("x") + ",";
            // FriendData must be non-null here, because its own ToString is called and the result
            // is wrapped in braces.
            str += "{" + FriendData.ToString() + "},";
            str += cResult.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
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
                // After the base fields are parsed, p is cut just past the first "}," it contains;
                // if there is none, parsing goes on from wherever base.DefaultParse left p.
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
            if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p,out FriendData))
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
        public M2C_AddNewFriend.RESULT GetAndSetResult
        {
            get
            {
                // A C# enum cast does not check range, so a byte such as 200 comes back as an
                // unnamed RESULT value rather than failing.
                return (M2C_AddNewFriend.RESULT)cResult;
            }
            set
            {
                cResult = (byte)value;
            }
        }
        //----------------------------------------------------------------------
        public long login_id;
        public CLIENT_FRIEND_DATA FriendData;
        public byte cResult;
    }
}
