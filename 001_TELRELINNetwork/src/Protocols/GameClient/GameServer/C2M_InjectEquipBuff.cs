/*
 * Carries a request with a category byte, a hero's 64-bit unique ID, a byte chosen from WayToDraw
 * and an item's 64-bit unique ID. It converts these to and from a byte buffer and a
 * comma-separated hex text. The member pack, unpack, print and parse methods all walk the fields
 * in declared order after the base fields. DefaultPack and DefaultUnpack add or read the protocol
 * ID in front when asked.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_InjectEquipBuff : ProtocolBase
    {
        /// <summary>
        /// WEAPON is 1 and ARMOR is 2; zero is not a named value.
        /// </summary>
        public enum Type : byte
        {
            WEAPON = 1,
            ARMOR
        }

        /// <summary>
        /// RECYCLING_POINT is 1 and POINT is 2. cWayToDraw is a raw byte, so values outside this
        /// set still pack and unpack unchanged.
        /// </summary>
        public enum WayToDraw : byte
        {
            RECYCLING_POINT = 1,
            POINT
        }

        public byte cType;
        public long lHeroUniqueID;
        public byte cWayToDraw;
        public long lItemUniqueID;

        public C2M_InjectEquipBuff()
        {
            ID = ProtocolID.C2M_InjectEquipBuff;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true, so DefaultUnpack must be given the
                // same flag.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // After the base fields, the wire layout is byte, int64, byte, int64. Changing the
            // order or a width here needs the same change in UnpackMembers, DefaultToString and
            // DefaultParse.
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cType);
            packer.Pack_int64(this.lHeroUniqueID);
            packer.Pack_byte(this.cWayToDraw);
            packer.Pack_int64(this.lItemUniqueID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Records the unpacker's position after the last field.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cType = Unpacker.Get_byte();
            this.lHeroUniqueID = Unpacker.Get_int64();
            this.cWayToDraw = Unpacker.Get_byte();
            this.lItemUniqueID = Unpacker.Get_int64();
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
            // Both bytes and both longs print in hex. For example, cType 1 with lHeroUniqueID 4096
            // gives "1,1000,", and a negative ID prints in two's complement.
            Out += this.cType.ToString("x") + ","; // byte
            Out += this.lHeroUniqueID.ToString("x") + ","; // long 
            Out += this.cWayToDraw.ToString("x") + ","; // byte
            Out += this.lItemUniqueID.ToString("x") + ","; // long 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted and leaves every field unchanged.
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
                // Drops text up to and including the first "}," remaining after the base part, if
                // one exists.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Fields are parsed in pack order. The first failure returns false, and the fields
            // after it are not touched.
            if (!ParseByte(ref p, ref this.cType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lHeroUniqueID))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.cWayToDraw))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lItemUniqueID))
            {
                return false;
            }
            return true;
        }

    }
}
