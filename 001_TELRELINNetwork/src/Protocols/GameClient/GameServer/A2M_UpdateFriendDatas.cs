/*
 * Packs and parses a list of CLIENT_FRIEND_DATA records, with nothing but the base members ahead
 * of it. PackMembers and UnpackMembers are the layout; DefaultPack and DefaultUnpack only add the
 * optional uint32 ID in front and record the buffer or the end position. The text form puts the
 * base part in braces and then the array followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_UpdateFriendDatas : ProtocolBase
    {
        public A2M_UpdateFriendDatas()
        {
            ID = ProtocolID.A2M_UpdateFriendDatas;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker bp = new BinaryPacker();
            // The packID flag used here has to match the unpackID flag given to DefaultUnpack on
            // the receiving side.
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
            // Base members go first, then the array; UnpackMembers mirrors this order exactly.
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
            // UnpackedIndex is the unpacker's index after the array, that is, the first byte not
            // consumed by this message.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the initial empty array with whatever the sender packed.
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
            // Produces for example "{},<array text>," when the base part is empty.
            str += ArrayToString(friendDatas) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                // Empty text is accepted as a successful parse and leaves friendDatas as it was,
                // which is the empty array for a new instance.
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
            // ParseArray assigns friendDatas through out, so after a failed parse the field holds
            // whatever ParseArray set, not the previous list.
            if (!ParseArray<CLIENT_FRIEND_DATA>(ref p, out friendDatas))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public CLIENT_FRIEND_DATA[] friendDatas = new CLIENT_FRIEND_DATA[0];
    }
}
