/*
 * Transfers two arrays, login_ids of int64 values and linkBoxes of int32 values, together with the
 * base members. The binary layout is base members, then login_ids, then linkBoxes. UnpackMembers
 * reads them in the same order with the matching element types, and DefaultToString and
 * DefaultParse keep that order in text. Both arrays start as null.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_UpdateLinkBoxes : ProtocolBase
    {
        public A2M_UpdateLinkBoxes()
        {
            ID = ProtocolID.A2M_UpdateLinkBoxes;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // The optional uint32 ID is written first, so a buffer packed with packID true is four
            // bytes longer than one packed with false.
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
            packer.PackArray(login_ids);
            // Each array is packed by itself with its own length. This class never compares the
            // two lengths or pairs their elements.
            packer.PackArray(linkBoxes);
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
            // The element widths must match the packer's: int64 for login_ids and int32 for
            // linkBoxes. Reading with a swapped width would misplace every later byte.
            login_ids = Unpacker.GetArray_int64();
            linkBoxes = Unpacker.GetArray_int32();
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
            // Each array becomes one text item followed by a comma, so the text holds the base
            // braces and then exactly two items.
            str += ArrayToString(login_ids) + ",";
            str += ArrayToString(linkBoxes) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            // With empty text, the method reports success and leaves both arrays untouched.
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
            // The element type is inferred from the out argument: long[] here, int[] for linkBoxes
            // below. The two calls must stay in this order to match the text.
            if (!ParseArray(ref p, out login_ids))
            {
                return false;
            }
            if (!ParseArray(ref p, out linkBoxes))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public long[] login_ids;
        public int[] linkBoxes;
    }
}
