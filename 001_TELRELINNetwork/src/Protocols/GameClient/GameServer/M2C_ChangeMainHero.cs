/*
 * Server reply listing hero records followed by a one-byte result code. The array is packed before
 * the byte, and every other method keeps that order. The result is stored as a raw byte, cResult.
 * GetAndSetResult converts it to and from the nested RESULT enum, so callers can use either form
 * and both stay in sync.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeMainHero : ProtocolBase
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public enum RESULT : byte
        {
            /// <summary>
            /// 正确
            /// </summary>
            OK = 0,
            /// <summary>
            /// 数据错误
            /// </summary>
            DATA_ERROR,
            /// <summary>
            /// 队长不存在
            /// </summary>
            NO_HERO,
            /// <summary>
            /// 老队长不存在
            /// </summary>
            NO_OLD_MAIN
        }

        /// <summary>
        /// 英雄数据
        /// </summary>
        public DB_HERO_DATA[] HeroDatas;
        /// <summary>
        /// 结果
        /// </summary>
        public byte cResult;
        
        public M2C_ChangeMainHero() : base()
        {
            ID = ProtocolID.M2C_ChangeMainHero;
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
            // The array travels together with its element records. UnpackMembers rebuilds it with
            // GetArray_ProtocolBase, so the element type must match on both sides.
            packer.PackArray(HeroDatas);
            packer.Pack_byte(cResult);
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
            HeroDatas = (DB_HERO_DATA[])Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // The array text comes from ArrayToString followed by a comma. ParseArray must read
            // exactly that span before ParseByte takes the result code.
            Parent = Parent + ProtocolBase.ArrayToString(HeroDatas)+",";
            Parent = Parent + cResult.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseArray(ref p, out HeroDatas) == false) { return false; }
            if (ParseByte(ref p, ref cResult) == false) { return false; }
			return true;
        }

        /// <summary>
        /// Enum view of cResult. Values follow declaration order: OK is 0, DATA_ERROR 1, NO_HERO 2
        /// and NO_OLD_MAIN 3. A byte outside 0 to 3 still casts, but it matches no named member.
        /// </summary>
        public RESULT GetAndSetResult
        {
            set { cResult = (byte)value; }
            get { return (RESULT)cResult; }
        }
        
    }
}
