/*
 * Carries the reply to an extract request: a result code, an M2C_AccResData block, an array of
 * updated items and one hero record. It converts the reply to and from a byte buffer and a
 * comma-separated text. On the wire and in text, the result comes last, after the hero record,
 * even though it is declared first. The pack, unpack, print and parse methods all follow that wire
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ExtractEquipBuff : ProtocolBase
    {
        /// <summary>
        /// Success is 0, then DATA_ERROR 1, F_HERO_NOT_FOUND 2, F_EQUIP_NOT_FOUND 3 and
        /// F_NOT_ENOUGH_RECYCLING_POINT 4.
        /// </summary>
        public enum Result : byte
        {
            Success = 0,
            DATA_ERROR,
            F_HERO_NOT_FOUND,
            F_EQUIP_NOT_FOUND,
            F_NOT_ENOUGH_RECYCLING_POINT,
        }

        public byte result;
        /// <summary>
        /// Nested members start as fresh objects and an empty array, so DefaultToString can call
        /// ToString and ArrayToString on a newly built reply.
        /// </summary>
        public M2C_AccResData accResData = new M2C_AccResData();
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];
        public DB_HERO_DATA heroDBData = new DB_HERO_DATA();

        public M2C_ExtractEquipBuff()
        {
            ID = ProtocolID.M2C_ExtractEquipBuff;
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
            // Wire order is accResData, UpdateItem, heroDBData, then result. A reader only reaches
            // the result byte after reading everything before it, so moving it requires matching
            // changes in all four member methods.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.accResData, false);
            // The item array goes through PackArray and is read back by
            // GetArray_ProtocolBase<DB_ITEM_DATA>. An empty array is the default.
            packer.PackArray(this.UpdateItem);
            packer.PackProtocolBase(this.heroDBData, false);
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
            // Keeps the unpacker's position after the trailing result byte.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            this.UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            this.heroDBData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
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
            // Nested records print inside braces, and the array prints through ArrayToString;
            // result prints last, in hex.
            Out += "{" + this.accResData.ToString() + "},"; // M2C_AccResData
            Out += ArrayToString(this.UpdateItem) + ","; // DB_ITEM_DATA[] 
            Out += "{" + this.heroDBData.ToString() + "},"; // DB_HERO_DATA
            Out += this.result.ToString("x") + ","; // byte
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted and leaves all members unchanged.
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
            // Each step replaces its member. The first failure returns false, and the members
            // after it keep their previous values.
            if (!ParseProtocol(ref p, out this.accResData))
            {
                return false;
            }
            if (!ParseArray(ref p, out this.UpdateItem))
            {
                return false;
            }
            if (!ParseProtocol(ref p, out this.heroDBData))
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
