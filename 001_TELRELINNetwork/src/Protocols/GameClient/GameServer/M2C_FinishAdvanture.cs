/*
 * Server reply reporting the outcome of finishing adventure slots. It carries slot bytes, hero and
 * item records, item ids, a result byte, an experience string and two nested result records. The
 * wire and text order differs from the declaration order: the four arrays come first, then
 * cResult, pExp and the two records. PackMembers, UnpackMembers, DefaultToString and DefaultParse
 * all follow that order. Every field starts with an empty value, so a reply can be packed or
 * printed before it is filled, and GetAndSetResult gives an enum view of cResult.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 完成冒险返回
    /// </summary>
    public class M2C_FinishAdvanture : ProtocolBase
    {
        /// <summary>
        /// 完成冒险返回码
        /// </summary>
        public enum RESULT : byte
        {
            /// <summary>
            /// 正确完成
            /// </summary>
            OK = 0,
            /// <summary>
            /// 数据错误
            /// </summary>
            DATA_ERROR = 1,
            /// <summary>
            /// 未完成
            /// </summary>
            UNFINISH = 2,
            /// <summary>
            /// Explicit value 3. GetAndSetResult casts cResult directly, so a byte of 3 reads back
            /// as this member.
            /// </summary>
            NOPOINT = 3,
        }

        /// <summary>
        /// 完成的格子
        /// </summary>
        public byte[] cIndexs = new byte[] { };
        /// <summary>
        /// 完成结果
        /// </summary>
        public byte cResult;
        /// <summary>
        /// 相关英雄数据
        /// </summary>
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[] { };
        /// <summary>
        /// 相关道具信息
        /// </summary>
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[] { };
        
        /// <summary>
        /// 获得的道具
        /// </summary>
        public uint[] ItemIDs = new uint[] { };
        /// <summary>
        /// 冒险获得的经验
        /// </summary>
        public string pExp = string.Empty;
        /// <summary>
        /// 活动返回
        /// </summary>
        public M2C_AccResData accResData = new M2C_AccResData();
        /// <summary>
        /// Like accResData, this starts as an empty record, so packing and printing work on a reply
        /// that never set it.
        /// </summary>
        public M2C_PointsData pointsData = new M2C_PointsData();

        public M2C_FinishAdvanture() : base()
        {
            ID = ProtocolID.M2C_FinishAdvanture;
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
            packer.PackArray(cIndexs);
            packer.PackArray(HeroDatas);
            packer.PackArray(UpdateItem);
            // The arrays go first, in the order slots, heroes, items, item ids, even though
            // cResult is declared earlier. UnpackMembers must read them in this same order.
            packer.PackArray(ItemIDs);
            packer.Pack_byte(cResult);
            // The experience value travels as a string, so DefaultToString writes it as is rather
            // than converting it to hex.
            packer.Pack_string(pExp);
            packer.PackProtocolBase(accResData);
            packer.PackProtocolBase(pointsData);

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
            cIndexs = Unpacker.GetArray_byte();
            HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            ItemIDs = Unpacker.GetArray_uint32();
            // Read after the four arrays, matching PackMembers; reading it any earlier would
            // misalign every later field.
            cResult = Unpacker.Get_byte();
            pExp = Unpacker.Get_string();
            accResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>();
            pointsData = (M2C_PointsData)Unpacker.GetProtocolBase<M2C_PointsData>();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            Parent = Parent + ProtocolBase.ArrayToString(cIndexs)+",";
            Parent = Parent + ProtocolBase.ArrayToString(HeroDatas)+",";
            Parent = Parent + ProtocolBase.ArrayToString(UpdateItem)+",";
            Parent = Parent + ProtocolBase.ArrayToString(ItemIDs)+",";
            Parent = Parent + cResult.ToString("x") + ",";
            // Unlike the numeric fields, pExp is written unchanged, so an empty pExp produces a
            // lone comma at this point.
            Parent = Parent + pExp + ",";
            Parent += "{" + accResData.ToString() + "},";
            Parent += "{" + pointsData.ToString() + "},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseArray(ref p, out cIndexs) == false) { return false; }
            if (ParseArray(ref p, out HeroDatas) == false) { return false; }
            if (ParseArray(ref p, out UpdateItem) == false) { return false; }
            if (ParseArray(ref p, out ItemIDs) == false) { return false; }
            if (ParseByte(ref p, ref cResult) == false) { return false; }
            // ParseString reads back the text written for pExp. It is the sixth value after the
            // base block, following the result byte.
            if (ParseString(ref p, ref pExp) == false) { return false; }
            if (ParseProtocol<M2C_AccResData>(ref p, out accResData) == false) { return false; }
            if (ParseProtocol<M2C_PointsData>(ref p, out pointsData) == false) { return false; }
			return true;
        }

        /// <summary>
        /// Enum view of cResult: OK is 0, DATA_ERROR 1, UNFINISH 2 and NOPOINT 3. Setting it stores
        /// the byte that PackMembers sends.
        /// </summary>
        public RESULT GetAndSetResult
        {
            set { cResult = (byte)value; }
            get { return (RESULT)cResult; }
        }
        
    }
}
