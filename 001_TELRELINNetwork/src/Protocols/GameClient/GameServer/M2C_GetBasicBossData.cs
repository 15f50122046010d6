/*
 * Carries boss information: a DB_BOSSFIGHT_DATA record, a DB_BOSSFIGHTSCHEDULE_DATA record and a
 * one-byte result code. On the wire the order is the base members, the fight record, the schedule
 * record and finally cResult, even though cResult is declared first. Unpacking, printing and
 * parsing all follow that same order. Both nested records start as empty instances, so a new
 * message can be packed at once.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 返回基本ｂｏｓｓ数据
    /// </summary>

    public class M2C_GetBasicBossData : ProtocolBase
    {
        /// <summary>
        /// The enum's underlying type is int, so storing SUCCESS (0) or NOOPEN (1) in the byte
        /// cResult needs an explicit cast.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = 0,		//查询ｂｏｓｓ成功
            NOOPEN = 1,			//ｂｏｓｓ未开放
        }
        /// <summary>
        /// 战斗状态
        /// </summary>
        public byte cResult;//ｒｅｓｕｔ

        /// <summary>
        /// boss属性
        /// </summary>
        public DB_BOSSFIGHT_DATA aBossFightData = new DB_BOSSFIGHT_DATA();

        /// <summary>
        /// 战斗准备期的时间表
        /// </summary>
        public DB_BOSSFIGHTSCHEDULE_DATA aBossSchdule = new DB_BOSSFIGHTSCHEDULE_DATA();

        public M2C_GetBasicBossData()
        {
            base.ID = Network.ProtocolID.M2C_GetBasicBossData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker bp = new BinaryPacker();
            if (packID)
            {
                bp.PackU32((uint)base.ID);
            }
            PackMembers(ref bp);
            base.Data = bp.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(this.aBossFightData, false);
            packer.PackProtocolBase(this.aBossSchdule, false);
            // The result byte goes last, after both records, so a reader must get through both
            // records before it reaches the code.
            packer.Pack_byte(this.cResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aBossFightData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
            this.aBossSchdule = Unpacker.GetProtocolBase<DB_BOSSFIGHTSCHEDULE_DATA>(false);
            this.cResult = Unpacker.Get_byte();

        }

        public override string DefaultToString()
        {
            string desc = base.DefaultToString();

            if (desc != string.Empty)
            {
                desc = "{" + desc + "},";
            }
            else
            {
                desc = "{},";
            }


            desc += "{" + this.aBossFightData.ToString() + "},";

            desc += "{" + this.aBossSchdule.ToString() + "},";

            // A byte prints in hex without padding, so NOOPEN gives "1," and 26 gives "1a,".
            desc += this.cResult.ToString("x") + ",";

            return desc;
        }

        public override bool DefaultParse(ref string p)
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
                int i = p.IndexOf("},");
                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }
            // Each out call overwrites its field whenever it returns, so a failure partway leaves
            // the earlier fields already updated.
            if (!ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out this.aBossFightData))
            {
                return false;
            }

            if (!ProtocolBase.ParseProtocol<DB_BOSSFIGHTSCHEDULE_DATA>(ref p, out this.aBossSchdule))
            {
                return false;
            }

            if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
            {
                return false;
            }



            return true;
        }


    }
}
