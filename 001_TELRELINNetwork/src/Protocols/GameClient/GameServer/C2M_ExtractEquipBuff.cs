/*
 * Carries a request made of an equipment category byte and a 64-bit unique ID, and converts it to
 * and from a byte buffer and a comma-separated hex text form. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers, which handle the base fields first and then cType and lUniqueID
 * in that order. DefaultToString and DefaultParse follow the same order, so all four methods must
 * change together or the two ends will disagree.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ExtractEquipBuff : ProtocolBase
    {
        /// <summary>
        /// WEAPON is 1 and ARMOR is 2 by implicit numbering. Zero has no name, and because cType is
        /// a plain byte, any value passes through packing unchanged.
        /// </summary>
        public enum Type : byte
        {
            WEAPON = 1,
            ARMOR
        }

        public byte cType;
        public long lUniqueID;

        public C2M_ExtractEquipBuff()
        {
            ID = ProtocolID.C2M_ExtractEquipBuff;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // The ID is written only when packID is true. DefaultUnpack must be called with a
            // matching unpackID, or every later field is read from the wrong offset.
            if (packID)
            {
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cType);
            packer.Pack_int64(this.lUniqueID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cType = Unpacker.Get_byte();
            this.lUniqueID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string Out = base.DefaultToString();
            if (Out != string.Empty)
            {
                Out = "{" + Out + "}," ;
            }
            else
            {
                Out = "{}," ;
            }
            // Numbers are printed in hex: cType 2 prints "2" and lUniqueID 255 prints "ff". A
            // negative ID prints in two's complement, so -1 prints as sixteen f's.
            Out += this.cType.ToString("x") + ","; // byte
            Out += this.lUniqueID.ToString("x") + ","; // long 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves both fields unchanged.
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
                // After the base part is parsed, everything up to and including the first
                // remaining "}," is dropped. If no "}," is found, p is left as it is.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseByte(ref p, ref this.cType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lUniqueID))
            {
                return false;
            }
            return true;
        }

    }
}
