/*
 * Reply carrying a room id and a result byte for a battle-room creation. Fields go to the buffer
 * as lRoomID then cResult, and UnpackMembers, DefaultToString and DefaultParse use that same
 * order, so changing one without the others breaks the round trip.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_CreateBattleRoom : ProtocolBase
    {
        /// <summary>
        /// Values take C#'s default numbering, SUCCESS 0, ERROR 1, NOHERO 2, NOCHOICEHERO 3, so
        /// each fits in the Byte cResult; the enum is int-backed, so a cast is needed either way.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS	,
            ERROR	,
            NOHERO	,
            NOCHOICEHERO	,


        }
        public Int64 lRoomID;
        public Byte cResult;

        public B2C_CreateBattleRoom()
        {
            ID = ProtocolID.B2C_CreateBattleRoom;
        }

        //---------------------------------------------------

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            // Data is overwritten on each call, so packing again reflects the current field
            // values.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.Pack_int64(lRoomID);

            packer.Pack_byte(cResult);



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

            cResult = Unpacker.Get_byte();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // Written in hex: a lRoomID of 4096 gives "1000," and a cResult of 2 gives "2,".
            Msg += lRoomID.ToString("x") + ",";

            Msg += cResult.ToString("x") + ",";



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
                // If no "}," follows the base text, p stays as the base parse left it and field
                // parsing starts from there.
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseLong(ref p, ref lRoomID)) return false;

            if (!ParseByte(ref p, ref cResult)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
