/*
 * Carries a member-list request holding one byte, aMemberType, after the base class's fields. The
 * nested MEMBER_TYPE and RESULT_TYPE enums list type and result codes, but the message stores only
 * the raw byte, so any value from 0 to 255 can be packed, unpacked or parsed. Packing and text
 * output follow the same pattern as the other messages: an optional ID prefix for binary, and a
 * braced base part followed by hex fields for text.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetMemberList : ProtocolBase
    {
        /// <summary>
        /// The underlying type is int, so a MEMBER_TYPE value needs a cast to byte before it goes
        /// into aMemberType; both values fit in one byte.
        /// </summary>
        public enum MEMBER_TYPE
        {
            RECRUIT = 0,
            MEMBER  = 1,
        }

        /// <summary>
        /// Byte-based, so a RESULT_TYPE value converts to a one-byte result field with a cast that
        /// loses nothing.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS_RECRUIT     = 0,
            SUCCESS_MEMBER      = 1,
            F_LOAD_NOT_FINISHED = 2,
            F_NO_GUILD          = 3,
            F_NO_PLAYER         = 4,
            F_NO_RECRUIT        = 5,
        }

        public byte aMemberType;

        public C2M_GetMemberList()
        {
            this.ID = ProtocolID.C2M_GetMemberList;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The single byte is the only field written after the base fields, so UnpackMembers
            // reads exactly one byte past them.
            packer.Pack_byte(this.aMemberType);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the position just after aMemberType.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aMemberType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            else
            {
                ret = "{}" + ",";
            }
            // aMemberType 1 prints as "1", so with an empty base part the text is "{},1,".
            ret += this.aMemberType.ToString("x") + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves aMemberType unchanged.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int intAux;
                intAux = p.IndexOf("},");
                if (intAux >= 0)
                {
                    p = p.Substring(intAux + 2);
                }
            }
            // ParseByte reads the single field left after any braced base part.
            if (!ParseByte(ref p, ref this.aMemberType))
            {
                return false;
            }
            return true;
        }

    }
    
}
