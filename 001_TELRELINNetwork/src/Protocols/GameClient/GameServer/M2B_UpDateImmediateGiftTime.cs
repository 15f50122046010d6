/*
 * Carries one DB_IMMEDIATE_FIGHT_DATA record as its only field. The record is nested: it is
 * written with PackProtocolBase, read back with GetProtocolBase, and in text it sits inside braces
 * after the base section.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2B_UpDateImmediateGiftTime : ProtocolBase
    {
        /// <summary>
        /// Created at construction so a fresh message has an object to pack or print; decoding
        /// assigns a new reference from the unpacker or the parser.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public M2B_UpDateImmediateGiftTime()
        {
            ID = ProtocolID.M2B_UpDateImmediateGiftTime;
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


            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // The braces around the record's ToString output mark where the nested object begins
            // and ends, giving for example "{},{...}," when the base section is empty.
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
                // Skips the base section so that ParseProtocol sees the record text next.
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------
            if (!ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
