/*
 * Reply to a room search carrying only a result byte. After the optional protocol ID, the binary
 * layout is the base members followed by cResult, and the text form is "{base}," followed by
 * cResult in hex.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_SearchBattleRoom : ProtocolBase
    {
        /// <summary>
        /// Numbered from 0 by C# default, so NOROOM is 4; the enum is int-backed while cResult is a
        /// Byte, so converting needs an explicit cast.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS	,
            ERROR	,
            NOHERO	,
            NOCHOICEHERO	,
            NOROOM	,


        }
        public Byte cResult;

        public B2C_SearchBattleRoom()
        {
            ID = ProtocolID.B2C_SearchBattleRoom;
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


            packer.Pack_byte(cResult);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            // If the buffer was packed with its ID, the first UInt32 is read back into ID,
            // overwriting the value set in the constructor.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            cResult = Unpacker.Get_byte();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += cResult.ToString("x") + ",";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success with cResult untouched; a string not starting with '{'
            // goes straight to the field parse.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseByte(ref p, ref cResult)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
