/*
 * Same layout as the immediate position switch message, under its own protocol ID: an array of
 * TeamCmdVerify entries followed by a 64-bit thread key. Every codec handles the base members,
 * then TeamCmdS, then lThreadKey, so a change to one of the four methods has to be made in all of
 * them. When the binary form is packed with packID true it starts with the 32-bit ID, and it must
 * then be unpacked with unpackID true.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_RoundSwitchCheck : ProtocolBase
    {
        public long lThreadKey = 0;
        /// <summary>
        /// Starts as an empty array, so an untouched instance packs a zero-length list.
        /// </summary>
        public TeamCmdVerify[] TeamCmdS = new TeamCmdVerify[0];

        public C2B_RoundSwitchCheck()
        {
            ID = ProtocolID.C2B_RoundSwitchCheck;
        }

        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(TeamCmdS);
            packer.Pack_int64(lThreadKey);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //维护反解的有效长度
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads in the order PackMembers writes: the array first, then the 64-bit key.
            TeamCmdS = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            lThreadKey = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += ArrayToString(TeamCmdS) + ",";
            result += lThreadKey.ToString("x") + ",";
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
            // ParseArray assigns TeamCmdS through its out parameter even when it returns false. A
            // failure there ends parsing with lThreadKey left as it was.
            if (!ParseArray(ref p, out TeamCmdS))
                return false;
            if (!ParseLong(ref p, ref lThreadKey))
                return false;
            return true;
        }


    }
}
