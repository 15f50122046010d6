/*
 * Carries a login_id together with a guild id gid, both 64-bit. They are packed, unpacked, printed
 * and parsed in the order login_id then gid; A2M_GetGuildData also starts its own fields with
 * login_id.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetGuildData : ProtocolBase
    {
        public Int64 login_id;
        public Int64 gid;

        public M2A_GetGuildData()
        {
            ID = ProtocolID.M2A_GetGuildData;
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


            // Swapping these two writes would not fail at unpack time, because both are Int64; the
            // values would simply land in each other's fields.
            packer.Pack_int64(login_id);

            packer.Pack_int64(gid);



        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // UnpackedIndex keeps the unpacker's final position after gid is read.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


            login_id = Unpacker.Get_int64();

            gid = Unpacker.Get_int64();



        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";


            Msg += login_id.ToString("x") + ",";

            // Example: login_id 10 and gid 255 give "{},a,ff," when the base text is empty.
            Msg += gid.ToString("x") + ",";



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
            if (!ParseLong(ref p, ref login_id)) return false;

            // Each Parse call takes p by ref and they run in sequence, so this order must match
            // DefaultToString.
            if (!ParseLong(ref p, ref gid)) return false;


            return true;
        }
        //---------------------------------------------------
    }
}
