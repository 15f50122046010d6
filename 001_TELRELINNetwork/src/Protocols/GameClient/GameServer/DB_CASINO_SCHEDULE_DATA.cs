/*
 * A tournament schedule record holds an ID, three tick-based times, several hour and type bytes,
 * four percentage ints and a status byte. IsOpen checks the current local time against the start
 * and end times. getStatus folds the fine-grained cStatus values into a few coarse phases.
 * Packing, unpacking, printing and parsing all follow one field order, and the four methods must
 * be changed together.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_CASINO_SCHEDULE_DATA : ProtocolBase
    {
        public DB_CASINO_SCHEDULE_DATA() { ID = ProtocolID.DB_CASINO_SCHEDULE_DATA; }

        /// <summary>
        /// Because SIGN is set to 1, the later members count up from it: SORT_SELECT is 2, GAMING
        /// is 7, GAMING_1 is 12, CLOSE is 16 and PREPARE is 17. No member has the value 0.
        /// </summary>
        public enum Status : byte
        {
            SIGN = 1,
            SORT_SELECT,
            SORT_SELECTING,
            SORT_SELECT_FINISH,
            BET_TARGET,
            BET_TARGET_FINISH,
            GAMING,
            GAMING_16,
            GAMING_8,
            GAMING_4,
            GAMING_2,
            GAMING_1,
            GET_RESULT,
            GET_RESULTING,
            RESULT,
            CLOSE,
            PREPARE
        }

        /// <summary>
        /// These values start at NONE = 0 and run up to SORT_WINNER = 7.
        /// </summary>
        public enum Flag: byte
        {
            NONE,
            SORT_32,
            SORT_32_FINISH,
            SORT_16,
            SORT_16_FINISH,
            SORT_8,
            SORT_8_FINISH,
            SORT_WINNER
        }

        public int id;
        /// <summary>
        /// 赛事开始时间
        /// </summary>
        public long lStartTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public long lEndTime;
        /// <summary>
        /// Packed as eight bytes, straight after the end time.
        /// </summary>
        public long lCloseime;
        /// <summary>
        /// 时间类型，报名时间，把界时间，赛场时间
        /// </summary>
        public byte cTimeType;
        /// <summary>
        /// 报名开始小时
        /// </summary>
        public byte cSignStartHour;
        /// <summary>
        /// 报名结束小时
        /// </summary>
        public byte cSignEndHour;
        /// <summary>
        /// 所属届
        /// </summary>
        public byte cStageType;
        /// <summary>
        /// 本届开始时间
        /// </summary>
        public byte cNowType;
        /// <summary>
        /// 本届奖金
        /// </summary>
        public int nRecyclePersent;
        /// <summary>
        /// Each of these three ints is packed as four bytes, in this order, after the first
        /// percentage field.
        /// </summary>
        public int nChapionPersent;
        public int nLuckyPersent;
        public int nBasePersent;
        /// <summary>
        /// The raw status byte is stored as a byte on the wire. getStatus casts it to Status.
        /// </summary>
        public byte cStatus;

        public bool IsOpen()
        {
            // The comparison uses local DateTime ticks, so lStartTime and lEndTime must be tick
            // values on the same clock. The start is inclusive and the end is exclusive, so when
            // now equals lEndTime the method returns false.
            return DateTime.Now.Ticks >= this.lStartTime && DateTime.Now.Ticks < this.lEndTime;
        }

        /// <summary>
        /// The result comes from the cStatus field alone.
        /// </summary>
        public Status getStatus(byte status)
        {
            // Worked example: a cStatus of 9 (GAMING_8) or 14 (GET_RESULTING) maps to GAMING, and
            // 3 (SORT_SELECTING) maps to SORT_SELECT.
            switch ((Status)this.cStatus)
            {
                case Status.SIGN:
                    return Status.SIGN;
                case Status.SORT_SELECT:
                case Status.SORT_SELECTING:
                case Status.SORT_SELECT_FINISH:
                    return Status.SORT_SELECT;
                case Status.BET_TARGET:
                case Status.BET_TARGET_FINISH:
                    return Status.BET_TARGET;
                case Status.GAMING:
                case Status.GAMING_16:
                case Status.GAMING_8:
                case Status.GAMING_4:
                case Status.GAMING_2:
                case Status.GAMING_1:
                case Status.GET_RESULT:
                case Status.GET_RESULTING:
                case Status.RESULT:
                    return Status.GAMING;
                case Status.CLOSE:
                    return Status.CLOSE;
                // A cStatus of 0, of 17 (PREPARE) or of anything above 17 falls through to
                // PREPARE.
                default:
                    return Status.PREPARE;
            }
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // The 32-bit ID comes first, and only when packID is set. The receiver's unpackID must
            // agree.
            if (packID) packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The field order here fixes the wire layout: the ID, three eight-byte times, five
            // single bytes, four ints and then the status byte.
            packer.Pack_int32(id);
            packer.Pack_int64(lStartTime);
            packer.Pack_int64(lEndTime);
            packer.Pack_int64(lCloseime);
            packer.Pack_byte(cTimeType);
            packer.Pack_byte(cSignStartHour);
            packer.Pack_byte(cSignEndHour);
            packer.Pack_byte(cStageType);
            packer.Pack_byte(cNowType);
            packer.Pack_int32(nRecyclePersent);
            packer.Pack_int32(nChapionPersent);
            packer.Pack_int32(nLuckyPersent);
            packer.Pack_int32(nBasePersent);
            // The status byte is the last field on the wire and the last one UnpackMembers reads.
            packer.Pack_byte(cStatus);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            id = Unpacker.Get_int32();
            lStartTime = Unpacker.Get_int64();
            lEndTime = Unpacker.Get_int64();
            lCloseime = Unpacker.Get_int64();
            cTimeType = Unpacker.Get_byte();
            cSignStartHour = Unpacker.Get_byte();
            cSignEndHour = Unpacker.Get_byte();
            cStageType = Unpacker.Get_byte();
            cNowType = Unpacker.Get_byte();
            nRecyclePersent = Unpacker.Get_int32();
            nChapionPersent = Unpacker.Get_int32();
            nLuckyPersent = Unpacker.Get_int32();
            nBasePersent = Unpacker.Get_int32();
            cStatus = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            // An empty base section is still written as "{}," so DefaultParse can always skip one
            // brace block.
            if (sResult != string.Empty) sResult = "{" + sResult + "}" + ",";
            else sResult = "{}" + ",";
            sResult += id.ToString("x") + ",";
            // Times are printed as lowercase hex tick counts, not as dates.
            sResult += lStartTime.ToString("x") + ",";
            sResult += lEndTime.ToString("x") + ",";
            sResult += lCloseime.ToString("x") + ",";
            sResult += cTimeType.ToString("x") + ",";
            sResult += cSignStartHour.ToString("x") + ",";
            sResult += cSignEndHour.ToString("x") + ",";
            sResult += cStageType.ToString("x") + ",";
            sResult += cNowType.ToString("x") + ",";
            sResult += nRecyclePersent.ToString("x") + ",";
            sResult += nChapionPersent.ToString("x") + ",";
            sResult += nLuckyPersent.ToString("x") + ",";
            sResult += nBasePersent.ToString("x") + ",";
            sResult += cStatus.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty input succeeds without changing any field.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int s = p.IndexOf("},");
                if (s >= 0) p = p.Substring(s + 2);
            }
            // Fields are parsed in the print order. The first failure returns false, and fields
            // already parsed keep their new values.
            if (!ParseInt(ref p, ref id)) return false;
            if (!ParseLong(ref p, ref lStartTime)) return false;
            if (!ParseLong(ref p, ref lEndTime)) return false;
            if (!ParseLong(ref p, ref lCloseime)) return false;
            if (!ParseByte(ref p, ref cTimeType)) return false;
            if (!ParseByte(ref p, ref cSignStartHour)) return false;
            if (!ParseByte(ref p, ref cSignEndHour)) return false;
            if (!ParseByte(ref p, ref cStageType)) return false;
            if (!ParseByte(ref p, ref cNowType)) return false;
            if (!ParseInt(ref p, ref nRecyclePersent)) return false;
            if (!ParseInt(ref p, ref nChapionPersent)) return false;
            if (!ParseInt(ref p, ref nLuckyPersent)) return false;
            if (!ParseInt(ref p, ref nBasePersent)) return false;
            if (!ParseByte(ref p, ref cStatus)) return false;
            return true;
        }

    }

}
