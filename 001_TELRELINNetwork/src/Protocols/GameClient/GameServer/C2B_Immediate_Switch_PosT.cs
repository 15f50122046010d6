/*
 * Carries a thread key and an array of TeamCmdVerify entries. On the wire and in text the array
 * comes first and the key second, the reverse of the field declarations. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse must therefore all keep array-then-key.
 * DefaultPack may prefix the 32-bit protocol ID, and DefaultUnpack must get the matching unpackID
 * flag so that the reader starts at the right byte.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_Immediate_Switch_PosT : ProtocolBase
    {
        public long lThreadKey = 0;
        /// <summary>
        /// Starts as an empty array, so an untouched instance packs a zero-length list.
        /// </summary>
        public TeamCmdVerify[] teamCmds = new TeamCmdVerify[0];

        public C2B_Immediate_Switch_PosT()
        {
            ID = ProtocolID.C2B_Immediate_Switch_PosT;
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
            // The array goes before lThreadKey here. Swapping these two lines without swapping the
            // reads in UnpackMembers would make the reader take array bytes as the key.
            packer.PackArray(teamCmds);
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
            teamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            lThreadKey = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += ArrayToString(teamCmds) + ",";
            // The key is written in lowercase hex, so 4096 becomes "1000,"; ParseLong in
            // DefaultParse reads it back after the array.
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
            if (!ParseArray(ref p, out teamCmds))
                return false;
            if (!ParseLong(ref p, ref lThreadKey))
                return false;
            return true;
        }



    }
}
