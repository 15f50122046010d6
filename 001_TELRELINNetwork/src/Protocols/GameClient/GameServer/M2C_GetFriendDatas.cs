/*
 * Carries a list of CLIENT_FRIEND_DATA records, preceded only by the base members. It has the same
 * binary layout and text form as A2M_GetFriendDatas, except for the base class: this class derives
 * from ProtocolBase. PackMembers and UnpackMembers define the order, and DefaultPack and
 * DefaultUnpack only add the optional uint32 ID and track the buffer or the end position.
 * DefaultToString and DefaultParse handle the text, which is the braced base part and then the
 * array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetFriendDatas : ProtocolBase
    {
        public M2C_GetFriendDatas()
        {
            ID = ProtocolID.M2C_GetFriendDatas;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // A fresh packer each time means Data is replaced rather than extended.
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
            // friendDatas starts out null, and packing it before assignment leaves the outcome to
            // PackArray.
            packer.PackArray(friendDatas);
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
            // Records the unpacker index after the array, so the caller knows where any following
            // data begins.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Builds the elements as CLIENT_FRIEND_DATA. The sender must have packed the same
            // type.
            friendDatas = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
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
            // The whole array prints as one item, with a single comma after it.
            str += ArrayToString(friendDatas) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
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
                // Only the first "}," is used to end the base section. Any earlier text in p is
                // dropped with it.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // The out argument means friendDatas is overwritten on every normal return of
            // ParseArray, whether or not it succeeds.
            if (!ParseArray<CLIENT_FRIEND_DATA>(ref p, out friendDatas))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public CLIENT_FRIEND_DATA[] friendDatas;
    }
}
