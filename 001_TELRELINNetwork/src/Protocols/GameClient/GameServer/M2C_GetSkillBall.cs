/*
 * Carries a reply made of one byte and an array of DB_ITEM_DATA records, and converts it to and
 * from a byte buffer and a comma-separated text. After the base fields, the byte comes first and
 * then the array. The pack, unpack, print and parse methods all keep this order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetSkillBall : ProtocolBase
    {
        /// <summary>
        /// SUCCESS is 1, F_NOT_ITEMS is 2 and F_ITEM_FULL is 3. Zero is not a named value here,
        /// unlike the replies whose success code is 0.
        /// </summary>
        public enum RESULT : byte
        {
            SUCCESS = 1,
            F_NOT_ITEMS,
            F_ITEM_FULL
        }

        public byte cType;
        /// <summary>
        /// Starts as an empty array, so packing or printing a newly built reply has an array to
        /// work on.
        /// </summary>
        public DB_ITEM_DATA[] itemData = new DB_ITEM_DATA[0];

        public M2C_GetSkillBall()
        {
            ID = ProtocolID.M2C_GetSkillBall;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; DefaultUnpack needs the same flag.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The byte is written before the array, and UnpackMembers reads them in the same
            // order.
            packer.Pack_byte(this.cType);
            packer.PackArray(this.itemData);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Keeps the unpacker's position after the array is read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cType = Unpacker.Get_byte();
            this.itemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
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
            // The byte prints in hex, and the array prints through ArrayToString.
            Out += this.cType.ToString("x") + ","; // byte
            Out += ArrayToString(this.itemData) + ","; // DB_ITEM_DATA[] 
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted and leaves both members unchanged.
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
            // Parsing stops with false at the first failing member. If the byte fails, the array
            // is left as it was.
            if (!ParseByte(ref p, ref this.cType))
            {
                return false;
            }
            if (!ParseArray(ref p, out this.itemData))
            {
                return false;
            }
            return true;
        }

    }
}
