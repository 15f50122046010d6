/*
 * Carries an array of CLIENT_FRIEND_DATA records in binary and text form. Unlike the other classes
 * here, it derives from ProtocolToClient, so whatever that base class packs comes first in the
 * buffer and inside the leading braces of the text. Packing writes the base members and then the
 * array. Unpacking reads them back in that order and stores its stopping point in UnpackedIndex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetFriendDatas : ProtocolToClient
    {
        public A2M_GetFriendDatas()
        {
            ID = ProtocolID.A2M_GetFriendDatas;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            BinaryPacker bp = new BinaryPacker();
            if (packID)
            {
                bp.PackU32((uint)ID);
            }
            // base.PackMembers runs inside PackMembers, so the ProtocolToClient fields land
            // between the optional ID and friendDatas.
            PackMembers(ref bp);
            Data = bp.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // friendDatas is null until it is assigned or unpacked, and the packed layout of the
            // array is decided by PackArray.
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
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The element type given here must match what the sender packed, or the records are
            // built from the wrong bytes.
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
            // ArrayToString formats the whole array as one item, and a single trailing comma
            // separates it from anything that follows.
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
                // Skips the rest of the base section, up to and including the first "}," in p.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Because ParseArray takes friendDatas as an out argument, C# requires it to assign
            // the field on every normal return, so the old array is replaced even when false comes
            // back.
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
