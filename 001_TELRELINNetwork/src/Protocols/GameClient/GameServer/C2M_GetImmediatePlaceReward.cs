/*
 * Defines three message types: one with no payload, one with a 64-bit loginID, and one with
 * loginID followed by a DB_IMMEDIATE_FIGHT_DATA record. Each constructor fixes ID. DefaultPack
 * optionally writes that ID as a 32-bit value before PackMembers, and DefaultUnpack optionally
 * reads it before UnpackMembers and then stores the reader position in UnpackedIndex. The text
 * form puts the base part in braces, then each field followed by a comma, with numbers in
 * lowercase hex.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //领取限时前X专属奖励
    public class C2M_GetImmediatePlaceReward : ProtocolBase
    {

        /// <summary>
        /// Having no payload, DefaultPack yields only the optional ID plus the base members.
        /// </summary>
        public C2M_GetImmediatePlaceReward()
        {
            ID = ProtocolID.C2M_GetImmediatePlaceReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            // UnpackedIndex is taken after UnpackMembers, so it includes the four ID bytes only
            // when unpackID was true.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                // Finds the first "}," in what the base left and resumes just after it. If there
                // is no match, p is kept as is.
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            // Any text after the base section stays in p, because this type has no members to
            // consume it.
            return true;
        }
    }
    //领取限时前X专属奖励
    public class M2B_GetImmediatePlaceReward : ProtocolBase
    {
        /// <summary>
        /// The sole payload, written with Pack_int64 and read back with Get_int64 at the same
        /// position.
        /// </summary>
        public long loginID;

        public M2B_GetImmediatePlaceReward()
        {
            ID = ProtocolID.M2B_GetImmediatePlaceReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(loginID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            loginID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            // For loginID = 255 with an empty base, the output is "{},ff,".
            result += loginID.ToString("x") + ",";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref loginID))
                return false;

            return true;
        }
    }
    //领取限时前X专属奖励
    public class B2M_GetImmediatePlaceReward : ProtocolBase
    {
        public long loginID;
        /// <summary>
        /// The record is created up front so ToString and packing work on a freshly constructed
        /// message. Unpacking and parsing later assign a different object.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public B2M_GetImmediatePlaceReward()
        {
            ID = ProtocolID.B2M_GetImmediatePlaceReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID)
                Packer.PackU32((uint)ID);

            this.PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // loginID precedes the record. UnpackMembers reads them in this order, so swapping one
            // side alone would misalign the buffer.
            packer.Pack_int64(loginID);
            packer.PackProtocolBase(aImmediateData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            loginID = Unpacker.Get_int64();
            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>(false);
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = '{' + result + "},";
            else
                result = "{},";

            result += loginID.ToString("x") + ",";
            result += '{' + aImmediateData.ToString() + "},";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref loginID))
                return false;
            // ParseProtocol assigns aImmediateData through out, replacing the instance created by
            // the field initializer.
            if (!ProtocolBase.ParseProtocol<DB_IMMEDIATE_FIGHT_DATA>(ref p, out aImmediateData))
                return false;

            return true;
        }
    }
}
