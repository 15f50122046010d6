/*
 * A battle message holding an array of CHeroData records, a map, a seed, a result byte, a start
 * time, account resources, friend data, a drop-rate bonus, tech IDs and wave items. Binary packing
 * puts RightHeros first, ahead of uMapID, even though the field list declares it later.
 * UnpackMembers, DefaultToString and DefaultParse all follow that packing order. It shares several
 * fields with A2M_CreateBattle, but in a different order, so the two layouts are not
 * interchangeable.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateBattle: ProtocolBase
    {        
		public UInt32 uMapID;
		public Int32 nSeed;
		/// <summary>
		/// A single byte; nothing in this class checks it against any set of values.
		/// </summary>
		public Byte cResultType;
		/// <summary>
		/// Packed as a 64-bit integer after the friend data; this class does not fix its unit.
		/// </summary>
		public Int64 lBattleStartTime;
		public CHeroData[] RightHeros = new CHeroData[0];
		public M2C_AccResData accResData = new M2C_AccResData();
		public CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();
		/// <summary>
		/// Starts at 1 rather than 0 until it is assigned or unpacked.
		/// </summary>
		public Single fDropRateBonus = 1f;
		public UInt32[] uTechDataIDs = new UInt32[0];
		public Byte[] cGetWaveDataItems = new Byte[0];
        public M2C_CreateBattle() { ID = ProtocolID.M2C_CreateBattle; }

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
            // The array of nested hero records comes first, and each element carries a full
            // CHeroData layout.
            packer.PackArray(RightHeros);
            packer.Pack_uint32((UInt32)uMapID);
            packer.Pack_int32((Int32)nSeed);
            packer.Pack_byte((Byte)cResultType);
            packer.PackProtocolBase((ProtocolBase)accResData, false);
            packer.PackProtocolBase((ProtocolBase)FriendData, false);
            packer.Pack_int64((Int64)lBattleStartTime);
            // The cast to Single changes nothing, because the field is already Single.
            packer.Pack_single((Single)fDropRateBonus);
            packer.PackArray(uTechDataIDs);
            packer.PackArray(cGetWaveDataItems);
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
            // Must stay first to match PackMembers.
            RightHeros = Unpacker.GetArray_ProtocolBase<CHeroData>();
            uMapID = (UInt32)Unpacker.Get_uint32();
            nSeed = (Int32)Unpacker.Get_int32();
            cResultType = (Byte)Unpacker.Get_byte();
            accResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>(false);
            FriendData = (CLIENT_FRIEND_DATA)Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
            lBattleStartTime = (Int64)Unpacker.Get_int64();
            // A four-byte float read right after the 64-bit start time.
            fDropRateBonus = Unpacker.Get_single();
            uTechDataIDs = Unpacker.GetArray_uint32();
            cGetWaveDataItems = Unpacker.GetArray_byte();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            // The heroes also come first in text, where ParseArray<CHeroData> below expects them.
            robj += ArrayToString(RightHeros) + ",";
            robj += uMapID.ToString("x") + ",";
            robj += nSeed.ToString("x") + ",";
            robj += cResultType.ToString("x") + ",";
            robj += "{" + accResData.ToString() + "},";
            robj += "{" + FriendData.ToString() + "},";
            // Written in hex: a start time of 4096 gives "1000,".
            robj += lBattleStartTime.ToString("x") + ",";
            // Written with the invariant culture's ToString, not hex.
            robj += fDropRateBonus.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            robj += ArrayToString(uTechDataIDs) + ",";
            robj += ArrayToString(cGetWaveDataItems) + ",";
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


            if (!ParseArray<CHeroData>(ref p, out RightHeros)) return false;
            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseInt(ref p, ref nSeed)) return false;
            if (!ParseByte(ref p, ref cResultType)) return false;
            if (!ParseProtocol<M2C_AccResData>(ref p, out accResData)) return false;
            if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out FriendData)) return false;
            if (!ParseLong(ref p, ref lBattleStartTime)) return false;
            // Reads the invariant-culture text written above, so a bonus of 1.5 appears as "1.5"
            // under any current culture, with no comma decimal mark to clash with the field
            // separator.
            if (!ParseFloat(ref p, ref fDropRateBonus)) return false;
            if (!ParseArray(ref p, out uTechDataIDs)) return false;
            if (!ParseArray(ref p, out cGetWaveDataItems)) return false;

            return true;
        }
    }
}
