/*
 * Carries a rank-data result keyed by uSPItemID and loginID, with a DB_IMMEDIATE_FIGHT_DATA record
 * attached as a nested protocol object. The item id goes first, then the login id, then the nested
 * record, and the binary and text paths all keep this order. M2B_GetImmediateDailyRankData carries
 * the same two ids in the same order, without the record.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2M_GetImmediateDailyRankData : ProtocolBase
    {
        public UInt32 uSPItemID;
        public Int64 loginID;
        /// <summary>
        /// Starts as a fresh object so packing or printing works before any unpack; UnpackMembers
        /// and DefaultParse assign a new reference.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public B2M_GetImmediateDailyRankData()
        {
            ID = ProtocolID.B2M_GetImmediateDailyRankData;
        }

        //---------------------------------------------------

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.Pack_uint32(uSPItemID);

            packer.Pack_int64(loginID);

            // The nested object is written through PackProtocolBase and read back with
            // GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>, so its own member layout governs these
            // bytes.
            packer.PackProtocolBase(aImmediateData);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            uSPItemID = Unpacker.Get_uint32();

            loginID = Unpacker.Get_int64();

            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += uSPItemID.ToString("x") + ",";

            Msg += loginID.ToString("x") + ",";

            // The text reads "{}," when the base text is empty, then the two ids in hex, then the
            // record in braces; a uSPItemID of 26 gives "1a,".
            Msg += "{" + aImmediateData.ToString() + "},";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseUInt(ref p, ref uSPItemID)) return false;

            if (!ParseLong(ref p, ref loginID)) return false;

            if (!ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
