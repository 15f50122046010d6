/*
 * Wraps a single DB_SPDRAW_CARD_DATA record as a message. DefaultPack optionally writes the ID,
 * then packs the record with PackProtocolBase and false. DefaultUnpack reads it back with
 * GetProtocolBase and stores UnpackedIndex. In the text form, the record appears inside braces
 * after the base part.
 */
using System;
using UnityEngine;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReloadSpDrawData : ProtocolBase
    {
        public M2C_ReloadSpDrawData()
        { ID = ProtocolID.M2C_ReloadSpDrawData; }


        /// <summary>
        /// The record starts as a new object, so it is not null on a fresh instance. UnpackMembers
        /// and DefaultParse assign a new reference in its place rather than filling in this one.
        /// </summary>
        public DB_SPDRAW_CARD_DATA dbSpDrawcardData = new DB_SPDRAW_CARD_DATA();

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(dbSpDrawcardData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            dbSpDrawcardData = Unpacker.GetProtocolBase<DB_SPDRAW_CARD_DATA>(false);
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += "{" + dbSpDrawcardData.ToString() + "},";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Because the record is an out parameter, dbSpDrawcardData has been reassigned even
            // when this parse returns false.
            if (!ParseProtocol<DB_SPDRAW_CARD_DATA>(ref p, out dbSpDrawcardData))
                return false;
            return true;
        }

    }

}
