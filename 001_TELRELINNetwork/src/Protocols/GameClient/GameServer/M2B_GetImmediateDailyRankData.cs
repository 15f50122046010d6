/*
 * Passes an item id and a login id for a rank-data lookup. The layout is uSPItemID as UInt32 then
 * loginID as Int64, the same two leading fields that B2M_GetImmediateDailyRankData carries before
 * its nested record.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2B_GetImmediateDailyRankData : ProtocolBase
    {
        public UInt32 uSPItemID;
        public Int64 loginID;

        public M2B_GetImmediateDailyRankData()
        {
            ID = ProtocolID.M2B_GetImmediateDailyRankData;
        }

        //---------------------------------------------------

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // With packID true the protocol ID goes in front as a UInt32, so the reader must pass
            // unpackID true to find uSPItemID in the right place.
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.Pack_uint32(uSPItemID);

            // The widths differ, so reading these in the other order would split the bytes at a
            // different point and corrupt both values.
            packer.Pack_int64(loginID);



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



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += uSPItemID.ToString("x") + ",";

            // Example: uSPItemID 26 and loginID 4096 print as "1a,1000,".
            Msg += loginID.ToString("x") + ",";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true and keeps both ids as they were.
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


            return true;
        }
        //---------------------------------------------------
    }
}
