/*
 * Server reply to starting an adventure. It carries adventure records, a result byte, hero and
 * item records, and two nested result records. All six travel in declaration order, and
 * PackMembers, UnpackMembers, DefaultToString and DefaultParse keep that order, so adding a field
 * means changing all four. Every field starts empty, so a failure reply that only sets cResult
 * still has a value in each field. GetAndSetResult gives the enum view of cResult.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 开始冒险返回
    /// </summary>
    public class M2C_StartAdvanture : ProtocolBase
    {
        /// <summary>
        /// 开始冒险返回码
        /// </summary>
        public enum RESULT : byte
        {
            /// <summary>
            /// 成功
            /// </summary>
            OK = 0,
            /// <summary>
            /// 英雄不存在
            /// </summary>
            HERO_ERROR,
            /// <summary>
            /// 数据错误
            /// </summary>
            DATA_ERROR,
            /// <summary>
            /// 英雄已经在冒险
            /// </summary>
            HERO_ADVANTURE,
            /// <summary>
            /// 格子已经在冒险
            /// </summary>
            INDEX_ADVANTURE,
            /// <summary>
            /// 金币不够
            /// </summary>
            NO_MONEY,
            /// <summary>
            /// 点数不够
            /// </summary>
            NO_POINT,
        }

        /// <summary>
        /// 返回任务数据
        /// </summary>
        public DB_ADVANTURE_DATA[] AdvantureDBDatas = new DB_ADVANTURE_DATA[] { };
        /// <summary>
        /// 开始结果
        /// </summary>
        public byte cResult;
        /// <summary>
        /// 相关英雄数据
        /// </summary>
        public DB_HERO_DATA[] HeroDBDatas = new DB_HERO_DATA[] { };
        /// <summary>
        /// 相关道具信息
        /// </summary>
        public DB_ITEM_DATA[] ItemDBDatas = new DB_ITEM_DATA[] { };
        /// <summary>
        /// 活动返回
        /// </summary>
        public M2C_AccResData accResData = new M2C_AccResData();
        /// <summary>
        /// Both nested messages start empty, so a reply packs and prints before they are set or
        /// unpacked.
        /// </summary>
        public M2C_PointsData pointsData = new M2C_PointsData();
        /// <summary>
        /// Sets the protocol ID that DefaultPack writes when packID is true; the fields keep their
        /// empty initial values.
        /// </summary>
        public M2C_StartAdvanture() : base()
        {
            ID = ProtocolID.M2C_StartAdvanture;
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
            // The result byte sits between the adventure array and the hero array rather than at
            // the end, so readers must take it second.
            packer.PackArray(AdvantureDBDatas);
            packer.Pack_byte(cResult);
            packer.PackArray(HeroDBDatas);
            packer.PackArray(ItemDBDatas);
            packer.PackProtocolBase(accResData);
            packer.PackProtocolBase(pointsData);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            // The index after the last nested record marks where this message ends in the buffer.
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            AdvantureDBDatas = Unpacker.GetArray_ProtocolBase<DB_ADVANTURE_DATA>();
            cResult = Unpacker.Get_byte();
            HeroDBDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            ItemDBDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            accResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>();
            pointsData = (M2C_PointsData)Unpacker.GetProtocolBase<M2C_PointsData>();;
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            Parent = Parent + ProtocolBase.ArrayToString(AdvantureDBDatas)+",";
            // Example: RESULT.NO_MONEY is 5 and prints as "5,". The array texts on either side
            // come from ArrayToString.
            Parent = Parent + cResult.ToString("x") + ",";
            Parent = Parent + ProtocolBase.ArrayToString(HeroDBDatas)+",";
            Parent = Parent + ProtocolBase.ArrayToString(ItemDBDatas)+",";
            Parent += "{" + accResData.ToString() + "},";
            Parent += "{" + pointsData.ToString() + "},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            // Parses in the same six-step order. The first failure returns false and leaves the
            // fields after it unchanged.
            if (ParseArray(ref p, out AdvantureDBDatas) == false) { return false; }
            if (ParseByte(ref p, ref cResult) == false) { return false; }
            if (ParseArray(ref p, out HeroDBDatas) == false) { return false; }
            if (ParseArray(ref p, out ItemDBDatas) == false) { return false; }
            if (ParseProtocol<M2C_AccResData>(ref p, out accResData) == false) { return false; }
            if (ParseProtocol<M2C_PointsData>(ref p, out pointsData) == false) { return false; }
			return true;
        }

        /// <summary>
        /// Enum view of cResult. Values count up from OK 0 to NO_POINT 6. DATA_ERROR is 2 here but
        /// 1 in the finish reply, so result codes are not shared across messages.
        /// </summary>
        public RESULT GetAndSetResult
        {
            set { cResult = (byte)value; }
            get { return (RESULT)cResult; }
        }
        
    }
}
