/*
 * Server reply to cancelling an adventure. It carries the slot byte, a result byte and one hero
 * record, in that order both on the wire and in text. The hero record is packed as a nested
 * record, and on unpacking it is replaced by the one read from the bytes. GetAndSetResult maps
 * cResult to the nested RESULT enum, whose values are OK 0, NO_ADVANTURE 1 and HERO_ERROR 2.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 取消冒险返回
    /// </summary>
    public class M2C_RemoveAdvanture : ProtocolBase
    {
        /// <summary>
        /// 取消冒险返回码
        /// </summary>
        public enum RESULT : byte
        {
            /// <summary>
            /// 成功
            /// </summary>
            OK = 0,
            /// <summary>
            /// 冒险不存在
            /// </summary>
            NO_ADVANTURE,
            /// <summary>
            /// 英雄不存在
            /// </summary>
            HERO_ERROR,
        }

        /// <summary>
        /// 取消冒险的格子
        /// </summary>
        public byte cIndex;
        /// <summary>
        /// 取消冒险的结果
        /// </summary>
        public byte cResult;
        /// <summary>
        /// Starts as an empty record, so a failure reply built without hero data still packs and
        /// prints; both PackProtocolBase and DefaultToString are reached with whatever value it holds.
        /// </summary>
        public DB_HERO_DATA HeroDBData = new DB_HERO_DATA();
        public M2C_RemoveAdvanture() : base()
        {
            ID = ProtocolID.M2C_RemoveAdvanture;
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
            // Slot first, then result, then the hero record; UnpackMembers, DefaultToString and
            // DefaultParse use the same order.
            packer.Pack_byte(cIndex);
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(HeroDBData);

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
            cIndex = Unpacker.Get_byte();
            cResult = Unpacker.Get_byte();
            HeroDBData = (DB_HERO_DATA)Unpacker.GetProtocolBase<DB_HERO_DATA>();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // Example: slot 3 with RESULT.HERO_ERROR prints "3,2," before the braced hero record.
            Parent = Parent + cIndex.ToString("x") + ",";
            Parent = Parent + cResult.ToString("x") + ",";
            Parent += "{" + HeroDBData.ToString() + "},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseByte(ref p, ref cIndex) == false) { return false; }
            if (ParseByte(ref p, ref cResult) == false) { return false; }
            // This assigns HeroDBData through an out argument even when the parse fails, so the
            // initial empty record does not survive a failed parse.
            if (ParseProtocol<DB_HERO_DATA>(ref p, out HeroDBData) == false) { return false; }
			return true;
        }

        /// <summary>
        /// Casts directly, so a byte of 5 gives an unnamed RESULT value rather than an error.
        /// </summary>
        public RESULT GetAndSetResult
        {
            set { cResult = (byte)value; }
            get { return (RESULT)cResult; }
        }
        
    }
}
