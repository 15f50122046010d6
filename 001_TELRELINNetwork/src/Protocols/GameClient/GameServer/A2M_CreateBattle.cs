/*
 * Carries the data for starting a battle (map, seed, party, friend data, tech and wave lists,
 * heroes, a party record and a drop-rate bonus) in both a binary form and a text form. PackMembers
 * and UnpackMembers write and read the binary layout in one fixed field order. DefaultToString and
 * DefaultParse use that same order in comma-separated text. DefaultPack and DefaultUnpack add an
 * optional leading 32-bit protocol ID around the members. The flag used when packing must match
 * the one used when unpacking, or every later field is read from the wrong offset.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_CreateBattle: ProtocolToClient
    {
		public UInt32 uMapID;
		public Int32 nSeed;
		public Byte cPartyNum;
		/// <summary>
		/// Reference-type members start as fresh objects or empty arrays, not null, so each member
		/// has a value before any field is assigned.
		/// </summary>
		public M2C_AccResData aAccResData = new M2C_AccResData();
		public CLIENT_FRIEND_DATA Frienddata = new CLIENT_FRIEND_DATA();
		public UInt32[] uTechDataIDs = new UInt32[0];
		public Byte[] cGetWaveDataItems = new Byte[0];
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_PARTY party = new DB_PARTY();
		/// <summary>
		/// Defaults to 1, so a message whose bonus is never assigned carries 1 rather than 0.
		/// </summary>
		public Single fDropRateBonus = 1f;
        /// <summary>
        /// Setting ID here lets DefaultPack(true) write the right tag without any further setup.
        /// </summary>
        public A2M_CreateBattle() { ID = ProtocolID.A2M_CreateBattle; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();
            if (packID) pPacker.PackU32((UInt32)ID);
            // PackMembers takes the packer by reference, so the same routine serves this
            // standalone buffer and any outer packer that calls it directly.
            PackMembers(ref pPacker);
            Data = pPacker.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The wire order starts with aAccResData, not with uMapID as the field list does;
            // UnpackMembers reads in exactly this order, so any reordering must be made on both
            // sides.
            packer.PackProtocolBase((ProtocolBase)aAccResData, false);
            packer.Pack_uint32((UInt32)uMapID);
            packer.Pack_int32((Int32)nSeed);
            packer.Pack_byte((Byte)cPartyNum);
            packer.PackProtocolBase((ProtocolBase)Frienddata, false);
            packer.PackArray(uTechDataIDs);
            packer.PackArray(cGetWaveDataItems);
            packer.PackArray(heros);
            packer.PackProtocolBase((ProtocolBase)party, false);
            packer.Pack_single(fDropRateBonus);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)pUnpacker.GetU32();
            UnpackMembers(ref pUnpacker);
            // Stores the unpacker's Index after the last field, so the caller can see where this
            // message ended inside UnpackData.
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aAccResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>(false);
            uMapID = (UInt32)Unpacker.Get_uint32();
            nSeed = (Int32)Unpacker.Get_int32();
            cPartyNum = (Byte)Unpacker.Get_byte();
            Frienddata = (CLIENT_FRIEND_DATA)Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
            uTechDataIDs = Unpacker.GetArray_uint32();
            cGetWaveDataItems = Unpacker.GetArray_byte();
            heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            party = (DB_PARTY)Unpacker.GetProtocolBase<DB_PARTY>(false);
            fDropRateBonus = Unpacker.Get_single();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            // The base part is always wrapped in braces, even when empty ("{},"), so DefaultParse
            // can recognise it by the leading '{'.
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += "{" + aAccResData.ToString() + "},";
            // Integers are written in lowercase hex with a trailing comma: uMapID 300 gives
            // "12c,", and a negative nSeed such as -1 gives "ffffffff,".
            robj += uMapID.ToString("x") + ",";
            robj += nSeed.ToString("x") + ",";
            robj += cPartyNum.ToString("x") + ",";
            robj += "{" + Frienddata.ToString() + "},";
            robj += ArrayToString(uTechDataIDs) + ",";
            robj += ArrayToString(cGetWaveDataItems) + ",";
            robj += ArrayToString(heros) + ",";
            robj += "{" + party.ToString() + "},";
            // The float uses the invariant culture's ToString, not hex; ParseFloat must read the
            // same format.
            robj += fDropRateBonus.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            return robj;
        }

        public override Boolean DefaultParse(ref String p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // After the base parse, everything up to and including the first "}," is dropped,
                // which leaves p at this class's first own field.
                int idx = p.IndexOf("},");
                if (idx >= 0) p = p.Substring(idx + 2);
            }


            // Fields are read in the order DefaultToString wrote them. The first failing step
            // returns false, and fields parsed before it keep their new values. Out parameters are
            // always assigned, so a failing ParseProtocol or ParseArray still replaces its field.
            if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData)) return false;
            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseInt(ref p, ref nSeed)) return false;
            if (!ParseByte(ref p, ref cPartyNum)) return false;
            if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out Frienddata)) return false;
            if (!ParseArray(ref p, out uTechDataIDs)) return false;
            if (!ParseArray(ref p, out cGetWaveDataItems)) return false;
            if (!ParseArray<DB_HERO_DATA>(ref p, out heros)) return false;
            if (!ParseProtocol<DB_PARTY>(ref p, out party)) return false;
            if (!ParseFloat(ref p, ref fDropRateBonus)) return false;

            return true;
        }
    }
}
