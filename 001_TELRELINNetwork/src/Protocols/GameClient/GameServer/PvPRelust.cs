/*
 * Defines PvP message classes built on ProtocolBase. They are: a message with two nested
 * structures, an array and three result values; a request with no fields and a reply holding an
 * array of PVP_REVIEW_DATA; and three messages made of login, mail, count and result values. Each
 * class sets its ProtocolID in the constructor, writes the base members and then its own fields in
 * a fixed order, and reads them back in that order, with DefaultPack and DefaultUnpack optionally
 * adding a leading 32-bit ID. DefaultToString writes the base text in braces, then
 * comma-terminated fields with integers in hex and booleans as 1 or 0, and DefaultParse reads them
 * in the same order.
 */
using System;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // PVP战斗开始，发送PVP战斗信息
    public class M2C_StartPvPBattle : ProtocolBase
    {
        /// <summary>
        /// The first of two nested structures. Packing, unpacking and the text form all handle
        /// playerPvPData before pPvPBattle.
        /// </summary>
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
        public PVP_CREATE_BATTLE pPvPBattle = new PVP_CREATE_BATTLE();
        /// <summary>
        /// Starts as an empty array, not null, so a fresh message has an array to pack.
        /// </summary>
        public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];        // 挑战地点守方防守英雄数据
        public int result = 0;          // 挑战结果
        public int iChangeRank = 0;         // 排名变化
        public bool bWinOrLose = false;     // 胜负情况
                    
        public M2C_StartPvPBattle()
        {
            ID = ProtocolID.M2C_StartPvPBattle;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Layout: two nested structures (each packed with flag false), the defender array, then
        /// result, iChangeRank and bWinOrLose. UnpackMembers must read the same six fields in this
        /// order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(playerPvPData, false);
            packer.PackProtocolBase(pPvPBattle, false);
            packer.PackArray(defenderPvPDatas);
            packer.Pack_int32(result);
            packer.Pack_int32(iChangeRank);
            packer.Pack_boolean(bWinOrLose);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Each nested object is replaced by the one the unpacker returns, read with the same
            // false flag used when packing.
            playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>(false);
            pPvPBattle = Unpacker.GetProtocolBase<PVP_CREATE_BATTLE>(false);
            defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();

            result = Unpacker.Get_int32();
            iChangeRank = Unpacker.Get_int32();
            // The boolean is the final value in the buffer, so UnpackedIndex is taken right after
            // it.
            bWinOrLose = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += "{" + playerPvPData.ToString() + "},";
            str += "{" + pPvPBattle.ToString() + "},";
            str += ArrayToString(defenderPvPDatas) + ",";
            
            str += result.ToString("x") + ",";
            str += iChangeRank.ToString("x") + ",";
            // Booleans print as "1," or "0,". For example, result 0, iChangeRank 5 and a true
            // bWinOrLose end the text with "0,5,1,".
            str += bWinOrLose == true ? "1," : "0,";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }
            // Two ParseProtocol calls in a row, each filling its field through out. If the first
            // fails, the second and every later field keep their earlier values.
            if (!ParseProtocol(ref p, out playerPvPData))
                return false;
            
            if (!ParseProtocol(ref p, out pPvPBattle))
                return false;

            if (!ParseArray(ref p, out defenderPvPDatas))
                return false;

            if (!ParseInt(ref p, ref result))
                return false;
            if (!ParseInt(ref p, ref iChangeRank))
                return false;
            // Read last, matching its place in DefaultToString.
            if (!ParseBool(ref p, ref bWinOrLose))
                return false;

            return true;
        }
    }


    // 请求PVP战报
    public class C2M_GetPvPReview : ProtocolBase
    {
        /// <summary>
        /// This request carries nothing beyond the base, so its body and text come entirely from
        /// ProtocolBase.
        /// </summary>
        public C2M_GetPvPReview()
        {
            ID = ProtocolID.C2M_GetPvPReview;
        }
        public override void DefaultPack(bool packID)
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
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            return true;
        }
    }

    // 返回PVP战报
    public class M2C_GetPvPReview : ProtocolBase
    {
        /// <summary>
        /// The only payload. A fresh instance holds an empty array.
        /// </summary>
        public PVP_REVIEW_DATA[] cPvPReviewDatas = new PVP_REVIEW_DATA[0];
        public M2C_GetPvPReview()
        {
            ID = ProtocolID.M2C_GetPvPReview;
        }

        public override void DefaultPack(bool packID)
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
            // After the base, the body is just this array, read back by
            // GetArray_ProtocolBase<PVP_REVIEW_DATA>.
            packer.PackArray(this.cPvPReviewDatas);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cPvPReviewDatas = Unpacker.GetArray_ProtocolBase<PVP_REVIEW_DATA>();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // The array text plus a comma follows the braced base text, for example "{}," and then
            // the array's own text.
            str += ArrayToString(cPvPReviewDatas) + ",";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // The out parameter means cPvPReviewDatas is reassigned by this call even when it
            // returns false.
            if (!ParseArray(ref p, out cPvPReviewDatas))
                return false;

            return true;
        }
    }

    // PVP挑战次数领取礼物
    public class M2A_GivePvPCountBonus : ProtocolBase
    {
        /// <summary>
        /// 64-bit value written first after the base, followed by two 32-bit counts.
        /// </summary>
        public Int64 login_id = 0;        // 完成者
        public int pvpCount = 0;              // PVP挑战的次数
        public int pvpCanBuy = 0;             // 购买次数

        public M2A_GivePvPCountBonus()
        {
            ID = ProtocolID.M2A_GivePvPCountBonus;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is login_id, pvpCount, pvpCanBuy. The two ints have the same size, so swapping
        /// them on one side only would not fail; it would silently exchange their values.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int32(pvpCount);
            packer.Pack_int32(pvpCanBuy);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            pvpCount = Unpacker.Get_int32();
            pvpCanBuy = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // Example: login_id 16, pvpCount 3 and pvpCanBuy 10 with empty base text give
            // "{},10,3,a,".
            str += login_id.ToString("x") + ",";
            str += pvpCount.ToString("x") + ",";
            str += pvpCanBuy.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Parsed in the same order the text was written. The first failing field stops the
            // parse, and the later ones keep their prior values.
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseInt(ref p, ref pvpCount))
                return false;
            if (!ParseInt(ref p, ref pvpCanBuy))
                return false;
            return true;
        }
    }

    // 中心服通知逻辑服PVP排名奖励
    public class M2A_GivePvPPointToPlayer : ProtocolBase
    {
        /// <summary>
        /// Two adjacent 64-bit values, login_id then mail_id, followed by a 32-bit gift.
        /// </summary>
        public Int64 login_id = 0;        // 完成者
        public Int64 mail_id = 0;
        public int gift = 0;

        public M2A_GivePvPPointToPlayer()
        {
            ID = ProtocolID.M2A_GivePvPPointToPlayer;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// login_id and mail_id have the same size and sit next to each other. Their order must
        /// match UnpackMembers exactly, because a mix-up would not fail but would swap them.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(mail_id);
            packer.Pack_int32(gift);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            mail_id = Unpacker.Get_int64();
            gift = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += login_id.ToString("x") + ",";
            str += mail_id.ToString("x") + ",";
            // gift in hex, so 100 is written "64,". Together with login_id 1 and mail_id 2 the
            // fields read "1,2,64,".
            str += gift.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Fields are read in the order DefaultToString wrote them: login_id, mail_id, gift.
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseLong(ref p, ref mail_id))
                return false;
            if (!ParseInt(ref p, ref gift))
                return false;

            return true;
        }
    }

    // 中心服返回逻辑服PVP奖励
    public class A2M_GivePvPPointToPlayer : ProtocolBase
    {
        /// <summary>
        /// Same two leading 64-bit fields as M2A_GivePvPPointToPlayer, but the third field is a
        /// boolean rather than a 32-bit int.
        /// </summary>
        public Int64 login_id = 0;
        public Int64 mail_id = 0;
        public bool result = false;

        public A2M_GivePvPPointToPlayer()
        {
            ID = ProtocolID.A2M_GivePvPPointToPlayer;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is login_id, mail_id, then the boolean result, matched field for field by
        /// UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(mail_id);
            packer.Pack_boolean(result);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            login_id = Unpacker.Get_int64();
            mail_id = Unpacker.Get_int64();
            result = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += login_id.ToString("x") + ",";
            str += mail_id.ToString("x") + ",";
            // result prints as "1," or "0,". Given login_id 1 and mail_id 2 with a true result,
            // the fields read "1,2,1,".
            str += result == true ? "1," : "0,";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseLong(ref p, ref mail_id))
                return false;
            // ParseBool reads the last field. If it fails, login_id and mail_id have already been
            // updated.
            if (!ParseBool(ref p, ref result))
                return false;

            return true;
        }
    }
}
