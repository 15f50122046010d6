/*
 * Defines a message with no fields of its own; everything it packs, unpacks, prints or parses
 * comes from the base class. The packed form is just the optional ID followed by the base members.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetFriendDatas : ProtocolBase
    {
        public C2M_GetFriendDatas()
        {
            ID = ProtocolID.C2M_GetFriendDatas;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // Data ends up holding only the optional ID and whatever base.PackMembers writes.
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
            // This override only forwards to the base, so the layout is exactly the base class's
            // layout.
            base.PackMembers(ref packer);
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
            // With no own fields, UnpackedIndex is the position right after the base members.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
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
                // The text is always a single braced item with a comma, "{}," when the base part
                // is empty.
                str = "{},";
            }
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                // Empty text is accepted as success with nothing changed.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // Cuts p past the first "}," so that text following this message is left for the
                // caller.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Text without a leading brace is accepted without being examined.
            return true;
        }
    }
}
