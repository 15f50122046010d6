/*
 * Message pairing a 64-bit login_id with a 32-bit level, written in that order after the base
 * members. UnpackMembers reads them back in the same order, and DefaultToString and DefaultParse
 * use the same sequence for the text form. If the two are swapped in one method but not in the
 * others, the level would be misread as part of the id.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 好友等级更新
    /// </summary>
    public class M2A_UpdateFriendLevel : ProtocolBase
    {
        /// <summary>
        /// 玩家登陆ID
        /// </summary>
        public Int64 login_id;

        /// <summary>
        /// 玩家英雄等级
        /// </summary>
        public int level;

        public M2A_UpdateFriendLevel()
            : base()
        {
            ID = ProtocolID.M2A_UpdateFriendLevel;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Eight bytes for login_id, then four for level; this order is the wire layout that
            // UnpackMembers expects.
            packer.Pack_int64(login_id);
            packer.Pack_int32(level);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            level = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "},";
            else
                Parent = "{},";
            Parent = Parent + login_id.ToString("x") + ",";
            // Example: a login_id of 4096 and a level of 30 print as "1000,1e," after the base
            // block, and a level of -1 prints as "ffffffff".
            Parent = Parent + level.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseLong(ref p, ref login_id) == false) { return false; }
            // Parsed second because DefaultToString wrote it second.
            if (ParseInt(ref p, ref level) == false) { return false; }
			return true;
        }        
    }
}
