/*
 * Describes one equipment buff entry: an unsigned ID, a buff-type byte, an item-type byte and
 * three text specs. It converts the entry to and from a byte buffer and a comma-separated text
 * form. M2C_LoadEquipBuffData sends an array of these, so this layout is also part of that
 * message. The pack, unpack, print and parse methods all use the declared field order after the
 * base fields, and must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class EQUIP_BUFF_SPEC_DATA : ProtocolBase
    {
        /// <summary>
        /// Numbering starts at 1, and each following name adds one, so ANTI_DEBUFF is 10 and
        /// STATE_SYNC is 23. Inserting a name in the middle renumbers every name after it, which
        /// would then disagree with any peer still using the old numbers.
        /// </summary>
        public enum BuffType : byte
        {
            ATK_ADD = 1,
            DEF_ADD,
            HP_RECOVERY,
            DIZZY,
            STONE,
            SILENT,
            SLEEP,
            SP_RECOVERY,
            TREASURE_ADD,
            ANTI_DEBUFF,
            RESIST_DIZZY,
            RESIST_STONE,
            RESIST_SILENT,
            RESIST_SLEEP,
            RESIST_DAMAGE,
            HIT_ME,
            CRIT_PROB_ADD,
            RESIST_POISON,
            DAMAGE_TURN_HP,
            ESCAPE,
            DAMAGE_OFFSET,
            NEGATIVE_RESIST,
            STATE_SYNC,
        }

        public uint uID;
        /// <summary>
        /// Held as a raw byte rather than as BuffType, so any byte value survives packing and
        /// parsing.
        /// </summary>
        public byte cBuffType;
        public byte cItemType;
        public string pProbSpec;
        public string pScaleSpec;
        public string pDuringSpec;

        public EQUIP_BUFF_SPEC_DATA()
        {
            ID = ProtocolID.EQUIP_BUFF_SPEC_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written only when packID is true; DefaultUnpack needs the same flag to
                // find the fields.
                packer.PackU32((uint)this.ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // After the base fields, the layout is uint32, byte, byte, then the three strings in
            // declared order. How each string is framed is left to Pack_string and Get_string.
            packer.Pack_uint32(this.uID);
            packer.Pack_byte(this.cBuffType);
            packer.Pack_byte(this.cItemType);
            packer.Pack_string(this.pProbSpec);
            packer.Pack_string(this.pScaleSpec);
            packer.Pack_string(this.pDuringSpec);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Stores the unpacker's position after the last string is read.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uID = Unpacker.Get_uint32();
            this.cBuffType = Unpacker.Get_byte();
            this.cItemType = Unpacker.Get_byte();
            this.pProbSpec = Unpacker.Get_string();
            this.pScaleSpec = Unpacker.Get_string();
            this.pDuringSpec = Unpacker.Get_string();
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
            // Numbers print in hex, so uID 300 prints "12c" and cBuffType 23 (STATE_SYNC) prints
            // "17".
            Out += this.uID.ToString("x") + ","; // uint 
            Out += this.cBuffType.ToString("x") + ","; // byte
            Out += this.cItemType.ToString("x") + ","; // byte
            // The spec strings are appended as they are, without hex formatting or quoting. A null
            // string prints as empty, because string concatenation treats null as "".
            Out += this.pProbSpec + ","; // string
            Out += this.pScaleSpec + ","; // string
            Out += this.pDuringSpec + ","; // string
            return Out;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input is accepted as success and leaves all fields unchanged.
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
                // one is present.
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Parsing follows pack order, three numbers and then three strings. The first failure
            // returns false and leaves the later fields as they were.
            if (!ParseUInt(ref p, ref this.uID))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.cBuffType))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.cItemType))
            {
                return false;
            }
            if (!ParseString(ref p, ref this.pProbSpec))
            {
                return false;
            }
            if (!ParseString(ref p, ref this.pScaleSpec))
            {
                return false;
            }
            if (!ParseString(ref p, ref this.pDuringSpec))
            {
                return false;
            }
            return true;
        }

    }
}
