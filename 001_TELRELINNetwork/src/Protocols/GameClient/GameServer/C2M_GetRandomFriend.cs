/*
 * Carries a one-byte choice, cOpenWhat, that selects one of the OPEN_WHAT values. The byte is
 * packed after the base members, unpacked in the same position, and shown and parsed in hex.
 * GetAndSetOpenWhat converts between the raw byte and the enum. M2C_GetRandomFriend uses this same
 * enum for its own cOpenWhat, so the value set here can be carried back in that message.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //GameClient < == > GameServer
    public class C2M_GetRandomFriend : ProtocolBase
    {
        public C2M_GetRandomFriend()
        {
            ID = ProtocolID.C2M_GetRandomFriend;
        }
        /// <summary>
        /// The enum has the default int base, so FRIEND_WND is 0 and INVITE_BATTLE_FRIEND_WND is 1.
        /// </summary>
        public enum OPEN_WHAT
        {
            FRIEND_WND,
            INVITE_BATTLE_FRIEND_WND,
        }
        //----------------------------------------------------------------------
        public override void DefaultPack(bool packID)
        {
            // The optional ID written here is a uint32, while the body after it is only the base
            // members and one byte.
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
            // Only the byte is sent, so the enum must keep every value between 0 and 255 to
            // survive the trip.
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
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Any byte value is accepted here, including values that OPEN_WHAT does not name.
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
            // FRIEND_WND prints as "0," and INVITE_BATTLE_FRIEND_WND as "1,".
            str += cOpenWhat.ToString("x") + ",";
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
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // ParseByte fills cOpenWhat by ref. The value is not checked against OPEN_WHAT.
            if (!ParseByte(ref p, ref cOpenWhat))
            {
                return false;
            }
            return true;
        }
        //----------------------------------------------------------------------
        public OPEN_WHAT GetAndSetOpenWhat
        {
            get
            {
                // The cast does not validate, so a byte of 5 gives an OPEN_WHAT with no name.
                return (OPEN_WHAT)cOpenWhat;
            }
            set
            {
                // Narrowing from the int-based enum keeps only the low eight bits; that is
                // lossless for the two defined values.
                cOpenWhat = (byte)value;
            }
        }
        //----------------------------------------------------------------------
        public byte cOpenWhat;
    }
}
