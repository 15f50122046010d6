/*
 * Carries one DB_SPDRAW_CARD_DATA record with the same layout as M2C_ReloadSpDrawData. It packs,
 * unpacks, prints and parses the same way. The only difference is the protocol ID its constructor
 * sets, which is what tells the two messages apart.
 */
using System;
using UnityEngine;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ResetDrawPool : ProtocolBase
    {
        public M2C_ResetDrawPool()
        { ID = ProtocolID.M2C_ResetDrawPool; }


        /// <summary>
        /// Initialised so that a fresh instance never holds null. Unpacking or parsing swaps in
        /// another reference instead of updating this object.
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
            // ParseProtocol assigns dbSpDrawcardData through out even when it returns false, so a
            // failed parse can leave a replaced record behind.
            if (!ParseProtocol<DB_SPDRAW_CARD_DATA>(ref p, out dbSpDrawcardData))
                return false;
            return true;
        }

    }

}
