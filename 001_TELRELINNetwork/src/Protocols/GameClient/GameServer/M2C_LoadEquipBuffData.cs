/*
 * Carries a reply made of an array of EQUIP_BUFF_SPEC_DATA entries followed by a result byte, and
 * converts it to and from a byte buffer and a comma-separated text. Each array element is packed,
 * read, printed and parsed by its own methods. This class fixes only the outer order: base fields,
 * then the array, then the result.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadEquipBuffData : ProtocolBase
    {
        /// <summary>
        /// Success is 0 and DATA_ERROR is 1.
        /// </summary>
        public enum Result : byte
        {
            Success = 0,
            DATA_ERROR,
        }

        public byte result;
        /// <summary>
        /// Starts as an empty array, so packing or printing a newly built reply has an array to
        /// work on.
        /// </summary>
        public EQUIP_BUFF_SPEC_DATA[] aBuffSpecDatas = new EQUIP_BUFF_SPEC_DATA[0];

        public M2C_LoadEquipBuffData()
        {
            ID = ProtocolID.M2C_LoadEquipBuffData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; DefaultUnpack must be given the same
                // flag.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array is written before the result byte, so a reader must get through every
            // entry before it reaches the result.
            packer.PackArray(this.aBuffSpecDatas);
            packer.Pack_byte(this.result);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Keeps the unpacker's position after the result byte.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aBuffSpecDatas = Unpacker.GetArray_ProtocolBase<EQUIP_BUFF_SPEC_DATA>();
            this.result = Unpacker.Get_byte();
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
            // The entries print through ArrayToString, and the result prints in hex after them.
            Out += ArrayToString(this.aBuffSpecDatas) + ","; // EQUIP_BUFF_SPEC_DATA[] 
            Out += this.result.ToString("x") + ","; // byte
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input counts as success and leaves both members unchanged.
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
                // present.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // If the array fails to parse, false is returned and the result byte is not read.
            if (!ParseArray(ref p, out this.aBuffSpecDatas))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.result))
            {
                return false;
            }
            return true;
        }

    }
}
