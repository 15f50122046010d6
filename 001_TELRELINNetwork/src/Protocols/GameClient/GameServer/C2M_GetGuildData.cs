/*
 * Guild data request with no fields of its own, identified only by its protocol ID and base
 * members. The nested RESULT_TYPE lists outcome codes, and none of the methods here read or write
 * it.
 */
using System;
using TELRELIN.Network;
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetGuildData : ProtocolBase
    {
        /// <summary>
        /// Byte-backed with default numbering, SUCCESS 0 and F_NO_GUILD 1, so a value converts to a
        /// Byte result field with a plain cast.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS	,
            F_NO_GUILD	,


        }

        public C2M_GetGuildData()
        {
            ID = ProtocolID.C2M_GetGuildData;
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


        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            // Reads the ID only when the sender packed it; apart from the base members, nothing
            // else follows for this message.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);


        }
        //---------------------------------------------------

        public override string DefaultToString()
        {
            string Msg = base.DefaultToString();
            if (Msg != string.Empty) Msg = "{" + Msg + "},";
            else Msg = "{},";



            return Msg;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty text gives true; with no own fields, parsing only handles the brace-wrapped
            // base section.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);//remove {
                if (!base.DefaultParse(ref p)) return false;

                int index = p.IndexOf("},");
                if (index >= 0) p = p.Substring(index + 2); //'},'
            }

            //---------------------------------------------------


            return true;
        }
        //---------------------------------------------------
    }
}
