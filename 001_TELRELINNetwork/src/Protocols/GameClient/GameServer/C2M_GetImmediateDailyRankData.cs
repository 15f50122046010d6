/*
 * Request naming one item by uSPItemID for an immediate daily rank lookup. After the optional ID
 * and base members, the buffer holds just that UInt32, and the text form is "{base}," plus the id
 * in hex.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetImmediateDailyRankData : ProtocolBase
    {
        public UInt32 uSPItemID;

        public C2M_GetImmediateDailyRankData()
        {
            ID = ProtocolID.C2M_GetImmediateDailyRankData;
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


            // The id is a UInt32 on both sides; Get_uint32 in UnpackMembers must stay matched to
            // this Pack_uint32, or a different width is read.
            packer.Pack_uint32(uSPItemID);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Stores where reading ended, for callers that check how much of UnpackData was
            // consumed.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            uSPItemID = Unpacker.Get_uint32();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            // Example: a uSPItemID of 300 is printed as "12c,".
            Msg += uSPItemID.ToString("x") + ",";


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


            return true;
        }
        //---------------------------------------------------
    }
}
