/*
 * Sends one string, sInput, after the base members. It covers the packed byte form, through
 * DefaultPack and the PackMembers/UnpackMembers pair, and a text form, through DefaultToString and
 * DefaultParse. Both forms keep the same field order, so the string always follows the base part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FindFriend : ProtocolBase
    {
        public C2M_FindFriend()
        {
            ID = ProtocolID.C2M_FindFriend;
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // Like the other messages, the ID is optional and goes in front of everything else
            // only when packID is true.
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
            // How the string's length and characters are encoded is left to Pack_string, and
            // Get_string must read the same encoding.
            packer.Pack_string(sInput);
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
            // UnpackedIndex ends up after the string, so its value depends on the string's packed
            // length.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            sInput = Unpacker.Get_string();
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
            // sInput is appended as it is, not in hex and not quoted. A null sInput adds nothing,
            // because C# string concatenation treats null as empty.
            str += sInput + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            // Skips the brace and parses the base fields, then cuts p past the first "}," before
            // reading the string.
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
            // ParseString writes into sInput by ref, so the field may already be changed when this
            // returns false.
            if (!ParseString(ref p, ref sInput))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public string sInput;
    }
}
