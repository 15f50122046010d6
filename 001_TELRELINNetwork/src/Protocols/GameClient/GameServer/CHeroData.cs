/*
 * A per-hero record holding an identifier and a level. It has weapon and armor IDs, each with four
 * reinforcement values, plus another ID and a team slot. It ends with a tech bonus, two equipment
 * buff records and two awakening flags. PackMembers and UnpackMembers walk the fields in
 * declaration order, and DefaultToString and DefaultParse use the same order in text, so all four
 * must change together. M2C_CreateBattle carries an array of these records, so any layout change
 * here also changes that message's layout.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class CHeroData : ProtocolBase
    {        
		/// <summary>
		/// The fields are declared as uint and int but packed through UInt32 and Int32 casts; these
		/// are the same types, so the casts change nothing.
		/// </summary>
		public uint uXid;
		public int nLevel;
		public uint uWeapon;
		/// <summary>
		/// The four weapon reinforcement values sit between uWeapon and uArmor, and the armor block
		/// repeats the same HP, ATK, DEF, CRIT order.
		/// </summary>
		public uint uWReinHP;
		public uint uWReinATK;
		public uint uWReinDEF;
		public uint uWReinCRIT;
		public uint uArmor;
		public uint uAReinHP;
		public uint uAReinATK;
		public uint uAReinDEF;
		public uint uAReinCRIT;
		public uint uSPNameXID;
		/// <summary>
		/// Packed as a single byte, so only slot values from 0 to 255 can be carried.
		/// </summary>
		public byte cTeamPos;
		/// <summary>
		/// Nested records start as fresh instances, so DefaultToString can call ToString on them
		/// before anything is assigned.
		/// </summary>
		public TechBonus aTechBonus = new TechBonus();
        public DB_EQUIP_BUFF_DATA m_WeaponBuffData = new DB_EQUIP_BUFF_DATA();
        public DB_EQUIP_BUFF_DATA m_ArmorBuffData = new DB_EQUIP_BUFF_DATA();
        public bool bAwakeSet;
        public bool bAwakeSDSet;
        public CHeroData() { ID = ProtocolID.CHeroData; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();
            if (packID) pPacker.PackU32((UInt32)ID);
            PackMembers(ref pPacker);
            Data = pPacker.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32((UInt32)uXid);
            // nLevel is signed, so in text a negative level appears as two's-complement hex: -1
            // becomes "ffffffff".
            packer.Pack_int32((Int32)nLevel);
            packer.Pack_uint32((UInt32)uWeapon);
            packer.Pack_uint32((UInt32)uWReinHP);
            packer.Pack_uint32((UInt32)uWReinATK);
            packer.Pack_uint32((UInt32)uWReinDEF);
            packer.Pack_uint32((UInt32)uWReinCRIT);
            packer.Pack_uint32((UInt32)uArmor);
            packer.Pack_uint32((UInt32)uAReinHP);
            packer.Pack_uint32((UInt32)uAReinATK);
            packer.Pack_uint32((UInt32)uAReinDEF);
            packer.Pack_uint32((UInt32)uAReinCRIT);
            packer.Pack_uint32((UInt32)uSPNameXID);
            packer.Pack_byte((Byte)cTeamPos);
            // Nested records are packed with the same false flag that UnpackMembers passes to
            // GetProtocolBase; the two sides must agree for the offsets to line up.
            packer.PackProtocolBase((ProtocolBase)aTechBonus, false);
            packer.PackProtocolBase((ProtocolBase)m_WeaponBuffData, false);
            packer.PackProtocolBase((ProtocolBase)m_ArmorBuffData, false);
            // The two flags close the record, so a new field placed after them needs its matching
            // read after the last Get_boolean.
            packer.Pack_boolean(bAwakeSet);
            packer.Pack_boolean(bAwakeSDSet);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)pUnpacker.GetU32();
            UnpackMembers(ref pUnpacker);
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uXid = (UInt32)Unpacker.Get_uint32();
            nLevel = (Int32)Unpacker.Get_int32();
            uWeapon = (UInt32)Unpacker.Get_uint32();
            uWReinHP = (UInt32)Unpacker.Get_uint32();
            uWReinATK = (UInt32)Unpacker.Get_uint32();
            uWReinDEF = (UInt32)Unpacker.Get_uint32();
            uWReinCRIT = (UInt32)Unpacker.Get_uint32();
            uArmor = (UInt32)Unpacker.Get_uint32();
            uAReinHP = (UInt32)Unpacker.Get_uint32();
            uAReinATK = (UInt32)Unpacker.Get_uint32();
            uAReinDEF = (UInt32)Unpacker.Get_uint32();
            uAReinCRIT = (UInt32)Unpacker.Get_uint32();
            uSPNameXID = (UInt32)Unpacker.Get_uint32();
            cTeamPos = (Byte)Unpacker.Get_byte();
            aTechBonus = (TechBonus)Unpacker.GetProtocolBase<TechBonus>(false);
            // The weapon buff record is read before the armor one. Both have the same type, so
            // swapping these two lines would compile and unpack without error but would mix up the
            // two records.
            m_WeaponBuffData = (DB_EQUIP_BUFF_DATA)Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false); 
            m_ArmorBuffData = (DB_EQUIP_BUFF_DATA)Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);
            bAwakeSet = Unpacker.Get_boolean();
            bAwakeSDSet = Unpacker.Get_boolean();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += uXid.ToString("x") + ",";
            robj += nLevel.ToString("x") + ",";
            robj += uWeapon.ToString("x") + ",";
            robj += uWReinHP.ToString("x") + ",";
            robj += uWReinATK.ToString("x") + ",";
            robj += uWReinDEF.ToString("x") + ",";
            robj += uWReinCRIT.ToString("x") + ",";
            robj += uArmor.ToString("x") + ",";
            robj += uAReinHP.ToString("x") + ",";
            robj += uAReinATK.ToString("x") + ",";
            robj += uAReinDEF.ToString("x") + ",";
            robj += uAReinCRIT.ToString("x") + ",";
            robj += uSPNameXID.ToString("x") + ",";
            robj += cTeamPos.ToString("x") + ",";
            // Each nested record's text is enclosed in braces, in the same order as the binary
            // layout.
            robj += "{" + aTechBonus.ToString() + "},";
            robj += "{" + m_WeaponBuffData.ToString() + "},";
            robj += "{" + m_ArmorBuffData.ToString() + "},";
            // The awakening flags are written as "1," or "0,".
            robj += bAwakeSet ? "1," : "0,";
            robj += bAwakeSDSet ? "1," : "0,";
            return robj;
        }

        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int idx = p.IndexOf("},");
                if (idx >= 0) p = p.Substring(idx + 2);
            }


            // Follows DefaultToString's order: the identifier, the signed level, the weapon block,
            // the armor block, the last ID and the team slot, then the nested records and flags.
            if (!ParseUInt(ref p, ref uXid)) return false;
            if (!ParseInt(ref p, ref nLevel)) return false;
            if (!ParseUInt(ref p, ref uWeapon)) return false;
            if (!ParseUInt(ref p, ref uWReinHP)) return false;
            if (!ParseUInt(ref p, ref uWReinATK)) return false;
            if (!ParseUInt(ref p, ref uWReinDEF)) return false;
            if (!ParseUInt(ref p, ref uWReinCRIT)) return false;
            if (!ParseUInt(ref p, ref uArmor)) return false;
            if (!ParseUInt(ref p, ref uAReinHP)) return false;
            if (!ParseUInt(ref p, ref uAReinATK)) return false;
            if (!ParseUInt(ref p, ref uAReinDEF)) return false;
            if (!ParseUInt(ref p, ref uAReinCRIT)) return false;
            if (!ParseUInt(ref p, ref uSPNameXID)) return false;
            if (!ParseByte(ref p, ref cTeamPos)) return false;
            // Each nested record arrives through an out parameter, so the field is replaced even
            // when false is returned. The scalar fields before it are already updated by then.
            if (!ParseProtocol<TechBonus>(ref p, out aTechBonus)) return false;
            if (!ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out m_WeaponBuffData)) return false;
            if (!ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out m_ArmorBuffData)) return false;
            if (!ParseBool(ref p, ref bAwakeSet)) return false;
            if (!ParseBool(ref p, ref bAwakeSDSet)) return false;

            return true;
        }
    }
}
