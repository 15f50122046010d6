/*
 * Carries a single loginID. After the optional protocol ID and base members the buffer holds that
 * one Int64, and the text form is "{base}," followed by the id in hex.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2B_UpDateImmediateRandomQuest : ProtocolBase
    {
        public Int64 loginID;

        public M2B_UpDateImmediateRandomQuest()
        {
            ID = ProtocolID.M2B_UpDateImmediateRandomQuest;
        }

        //---------------------------------------------------

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            // Data is replaced on each call, so packing again after changing loginID yields a
            // fresh buffer.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);


            packer.Pack_int64(loginID);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            // Pass unpackID false only for buffers packed with packID false; otherwise the ID is
            // read as loginID.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // UnpackedIndex marks where the unpacker stopped after reading loginID.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            loginID = Unpacker.Get_int64();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // Example: a loginID of 4660 is printed as "1234,".
            Msg += loginID.ToString("x") + ",";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves loginID unchanged; a string without a
            // leading '{' is parsed as fields directly.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseLong(ref p, ref loginID)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
