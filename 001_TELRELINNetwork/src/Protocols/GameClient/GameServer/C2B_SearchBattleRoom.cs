/*
 * Request for a battle-room search carrying a target room id, a hero id array and lAID. The order
 * here is lRoomID, lHeroID, lAID, the same as the declaration order, unlike C2B_CreateBattleRoom,
 * which puts its array first. The binary and text paths all follow this sequence.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_SearchBattleRoom : ProtocolBase
    {
        public Int64 lRoomID;
        /// <summary>
        /// Four zero ids at construction; decoding replaces the array, so a received message can
        /// hold a different count.
        /// </summary>
        public Int64[] lHeroID = new Int64 [4];
        public Int64 lAID;

        public C2B_SearchBattleRoom()
        {
            ID = ProtocolID.C2B_SearchBattleRoom;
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


            // lRoomID is written before the array; reading the array first would take the room id
            // bytes as array data.
            packer.Pack_int64(lRoomID);

            packer.PackArray(lHeroID);

            packer.Pack_int64(lAID);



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


            lRoomID = Unpacker.Get_int64();

            lHeroID = Unpacker.GetArray_int64();

            lAID = Unpacker.Get_int64();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += lRoomID.ToString("x") + ",";

            // Example with an empty base section, lRoomID 16 and lAID 1: "{},10," then the array
            // text, then "1,", with numbers in hex.
            Msg += ArrayToString(lHeroID) + ",";

            Msg += lAID.ToString("x") + ",";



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
                // Cuts the text right after the first "}," past the base section, so field parsing
                // begins at the room id.
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseLong(ref p, ref lRoomID)) return false;

            if (!ParseArray(ref p, out lHeroID)) return false;

            if (!ParseLong(ref p, ref lAID)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
