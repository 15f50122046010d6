/*
 * Carries the reply to an inject request: a result code, an M2C_PointsData block, an
 * M2C_AccResData block, an array of updated items and one hero record. It converts the reply to
 * and from a byte buffer and a comma-separated text. On the wire and in text the result comes
 * last, after the hero record, though it is declared first. The pack, unpack, print and parse
 * methods all follow that wire order and must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_InjectEquipBuff : ProtocolBase
    {
        /// <summary>
        /// Success is 0, then DATA_ERROR 1, F_HERO_NOT_FOUND 2, F_EQUIP_NOT_FOUND 3,
        /// F_ITEM_NOT_FOUND 4, F_NOT_ENOUGH_RECYCLING_POINT 5 and F_NOT_ENOUGH_POINT 6. Inserting a
        /// name in the middle would renumber all the names after it.
        /// </summary>
        public enum Result : byte
        {
            Success = 0,
            DATA_ERROR,
            F_HERO_NOT_FOUND,
            F_EQUIP_NOT_FOUND,
            F_ITEM_NOT_FOUND,
            F_NOT_ENOUGH_RECYCLING_POINT,
            F_NOT_ENOUGH_POINT,
        }

        public byte result;
        /// <summary>
        /// Nested members start as fresh objects and an empty array, so DefaultToString can call
        /// ToString and ArrayToString on a newly built reply.
        /// </summary>
        public M2C_PointsData pointData = new M2C_PointsData();
        public M2C_AccResData accResData = new M2C_AccResData();
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];
        public DB_HERO_DATA heroDBData = new DB_HERO_DATA();

        public M2C_InjectEquipBuff()
        {
            ID = ProtocolID.M2C_InjectEquipBuff;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; the reader must pass the same choice
                // as unpackID.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Wire order is pointData, accResData, UpdateItem, heroDBData, then result. Each
            // nested block is packed with false, and UnpackMembers reads it back with the same
            // flag.
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.pointData, false);
            packer.PackProtocolBase(this.accResData, false);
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
            // Records the unpacker's position after the trailing result byte.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pointData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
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
            // The two nested blocks and the hero record print inside braces, and the array prints
            // through ArrayToString. The result prints last, in hex, so F_NOT_ENOUGH_POINT prints
            // "6".
            Out += "{" + this.pointData.ToString() + "},"; // M2C_PointsData
            Out += "{" + this.accResData.ToString() + "},"; // M2C_AccResData
            Out += ArrayToString(this.UpdateItem) + ","; // DB_ITEM_DATA[] 
            Out += "{" + this.heroDBData.ToString() + "},"; // DB_HERO_DATA
            Out += this.result.ToString("x") + ","; // byte
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted as success and leaves every member unchanged.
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
                // Skips past the first "}," remaining after the base part, if present.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Members are parsed in wire order. The first failure returns false, and the members
            // after it keep their previous values.
            if (!ParseProtocol(ref p, out this.pointData))
            {
                return false;
            }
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
