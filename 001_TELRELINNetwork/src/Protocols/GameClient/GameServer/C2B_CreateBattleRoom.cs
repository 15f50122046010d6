/*
 * Request to create a battle room with a hero id array, lAID and a type byte. On the wire and in
 * text the array comes first, then lAID, then type, which is not the declaration order. The pack,
 * unpack, print and parse steps all follow that sequence and must stay matched.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_CreateBattleRoom : ProtocolBase
    {
        public Int64 lAID;
        public Byte type;
        /// <summary>
        /// Defaults to four zero ids; UnpackMembers and DefaultParse swap in whatever array they
        /// read, so the length after decoding follows the incoming data rather than this initial
        /// size.
        /// </summary>
        public Int64[] lHeroID = new Int64 [4];

        public C2B_CreateBattleRoom()
        {
            ID = ProtocolID.C2B_CreateBattleRoom;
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


            // The array goes out through PackArray and comes back through GetArray_int64, so the
            // element type must stay Int64 on both sides.
            packer.PackArray(lHeroID);

            packer.Pack_int64(lAID);

            packer.Pack_byte(type);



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


            lHeroID = Unpacker.GetArray_int64();

            lAID = Unpacker.Get_int64();

            type = Unpacker.Get_byte();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // ArrayToString renders all hero ids as one entry followed by a comma, keeping the
            // same separator as the scalar fields.
            Msg += ArrayToString(lHeroID) + ",";

            Msg += lAID.ToString("x") + ",";

            Msg += type.ToString("x") + ",";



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
            if (!ParseArray(ref p, out lHeroID)) return false;

            if (!ParseLong(ref p, ref lAID)) return false;

            if (!ParseByte(ref p, ref type)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
