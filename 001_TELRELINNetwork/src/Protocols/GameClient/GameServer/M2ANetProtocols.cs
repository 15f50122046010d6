/*
 * Defines request and result messages for guild battle verification, a hero explode, a
 * quest-status refresh, a quest reward hand-off and an awakening rank-up. Each message is a
 * ProtocolBase subclass with two matching encodings. The binary path runs DefaultPack and
 * PackMembers into Data, and comes back through DefaultUnpack and UnpackMembers. The text path
 * runs DefaultToString and DefaultParse. In every class the base members come first and the
 * class's own fields follow in one fixed order that the reader repeats exactly, so adding or
 * moving a field means editing all four member methods together. M2A_GuildVerifyBattle and
 * A2M_GuildVerifyBattle each embed a whole M2C_GuildVerifyBattle, so the result travels nested
 * inside them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 客户端请求挑战联盟副本
    /// </summary>
    public class C2M_GuildVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// Setting ID here lets DefaultPack write the matching identifier when packID is true;
        /// DefaultUnpack may overwrite it with whatever identifier the bytes carry.
        /// </summary>
        public C2M_GuildVerifyBattle()
        {
            ID = ProtocolID.C2M_GuildVerifyBattle;
        }

        /// <summary>
        /// Element type matters on both sides: UnpackMembers reads this back with
        /// GetArray_ProtocolBase&lt;TeamCmdVerify&gt;, and DefaultParse with
        /// ParseArray&lt;TeamCmdVerify&gt;.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;          //服务器验证信息
        public uint[] VerifyWaveItems;                  //服务器验证爬塔获得道具


        /// <summary>
        /// Written last in every encoding, after both arrays; the text form uses "1" for true and
        /// "0" for false.
        /// </summary>
        public bool bWin;                               //客户端战斗结果是否胜利

        /// <summary>
        /// When packID is true the protocol ID is written first as an unsigned 32-bit value. The
        /// receiver must call DefaultUnpack with unpackID set to the same choice, or every later
        /// field is read from the wrong offset. The finished buffer replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base members go first, then this class's three fields. This order is the byte layout and
        /// must be mirrored exactly by UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(VerifyTeamCmds);
            packer.PackArray(VerifyWaveItems);
            packer.Pack_boolean(bWin);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // A fresh unpacker over the given bytes, so reading always starts from that buffer's
            // beginning rather than from any earlier position.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // Consumes the 32-bit identifier written by DefaultPack and casts it to ProtocolID
                // without checking it against this class's own ID.
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            // Keeps the unpacker's position after the last field, so a caller can see where this
            // message's bytes ended.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Same order as PackMembers: commands, then wave items, then bWin.
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            VerifyWaveItems = Unpacker.GetArray_uint32();
            bWin = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Builds comma-terminated text: the base text wrapped in braces, or "{}," when the base
        /// gives an empty string, then each array through ArrayToString and the flag as a digit.
        /// With empty base text and bWin true, the result starts "{}," and ends "1,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            s += ProtocolBase.ArrayToString(VerifyTeamCmds) + ",";
            s += ProtocolBase.ArrayToString(VerifyWaveItems) + ",";
            s += bWin ? "1," : "0,";

            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves every field as it was.
            if (p == string.Empty) return true;
            // A leading brace marks the base section. Strip the brace, let the base parse its
            // part, then cut p to just after the first "}," so p starts at this class's first
            // field.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }


            // Each helper consumes one field from the front of p. The first failure returns false
            // without reading the fields after it.
            if (!ProtocolBase.ParseArray<TeamCmdVerify>(ref p, out this.VerifyTeamCmds)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.VerifyWaveItems)) return false;
            if (!ProtocolBase.ParseBool(ref p, ref this.bWin)) return false;
            return true;
        }
    }

    /// <summary>
    /// map to auth
    /// </summary>
    public class M2A_GuildVerifyBattle : ProtocolBase
    {
        public long login_id;//玩家
        public long lGID;//发起验证战的服务器ID

        /// <summary>
        /// Packed as an unsigned 32-bit value after the two 64-bit ids, and printed in hex like
        /// them.
        /// </summary>
        public uint uMapID;

        /// <summary>
        /// Starts as a fresh instance so packing or printing works before a result is filled in.
        /// UnpackMembers and DefaultParse replace it with a newly read object.
        /// </summary>
        public M2C_GuildVerifyBattle cSendToClient = new M2C_GuildVerifyBattle();


        public M2A_GuildVerifyBattle()
        {
            ID = ProtocolID.M2A_GuildVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Layout is login_id, lGID, uMapID, then the whole embedded result message;
            // UnpackMembers reads the same four in the same order.
            packer.Pack_int64(login_id);
            packer.Pack_int64(lGID);
            packer.Pack_uint32(uMapID);
            packer.PackProtocolBase(cSendToClient);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lGID = Unpacker.Get_int64();
            uMapID = Unpacker.Get_uint32();
            cSendToClient = Unpacker.GetProtocolBase<M2C_GuildVerifyBattle>();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            // Numbers are printed in lowercase hex, so a login_id of 255 becomes "ff,". The nested
            // message's text is wrapped in braces so it stays one field.
            s += login_id.ToString("x") + ",";
            s += lGID.ToString("x") + ",";
            s += uMapID.ToString("x") + ",";
            s += "{" + cSendToClient.ToString() + "},";


            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }


            // Parse order mirrors DefaultToString: two longs, one uint, then the nested protocol.
            if (!ProtocolBase.ParseLong(ref p, ref login_id)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lGID)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uMapID)) return false;

            if (!ProtocolBase.ParseProtocol(ref p, out cSendToClient)) return false;
            return true;
        }
    }

    /// <summary>
    /// verify to map server
    /// </summary>
    public class A2M_GuildVerifyBattle : ProtocolBase
    {
        public long login_id;//玩家

        /// <summary>
        /// Same embedded result as in M2A_GuildVerifyBattle, but this message carries only login_id
        /// beside it.
        /// </summary>
        public M2C_GuildVerifyBattle cSendToClient = new M2C_GuildVerifyBattle();


        public A2M_GuildVerifyBattle()
        {
            ID = ProtocolID.A2M_GuildVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Layout is login_id then the embedded result message; no lGID or uMapID travel in
            // this direction.
            packer.Pack_int64(login_id);
            packer.PackProtocolBase(cSendToClient);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            cSendToClient = Unpacker.GetProtocolBase<M2C_GuildVerifyBattle>();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            s += login_id.ToString("x") + ",";
            // The nested result is braced exactly as in M2A_GuildVerifyBattle, so ParseProtocol
            // can read it back as a single field.
            s += "{" + cSendToClient.ToString() + "},";


            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }


            if (!ProtocolBase.ParseLong(ref p, ref login_id)) return false;

            if (!ProtocolBase.ParseProtocol(ref p, out cSendToClient)) return false;
            return true;
        }
    }

    /// <summary>
    /// 服务器返回联盟副本验证结果
    /// </summary>
    public class M2C_GuildVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// Arrays start empty and nested objects start as new instances, so PackMembers and
        /// DefaultToString have something to write even when only some fields are set.
        /// </summary>
        public DB_ITEM_DATA[] AddRewardItems = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();

        public int nAddMoney;
        public bool bWin;
        public int nAddPlayerExp;
        public int nAddMeltingPotExp;
        /// <summary>
        /// Packed as unsigned 32-bit and printed in hex, placed between the experience values and
        /// AddHeros.
        /// </summary>
        public uint uExtraItem;

        public DB_HERO_DATA[] AddHeros = new DB_HERO_DATA[0];
        public GuildInfo guildInfo = new GuildInfo();
        public MemberObj guildMyInfo = new MemberObj();

        /// <summary>
        /// Written and read last in all four member methods.
        /// </summary>
        public int iResult;

        public M2C_GuildVerifyBattle()
        {
            ID = ProtocolID.M2C_GuildVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Twelve fields in one fixed order, from AddRewardItems through iResult. UnpackMembers and
        /// DefaultParse follow the same sequence, so a change here must be made in all of them.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(AddRewardItems);
            packer.PackProtocolBase(AccResData);
            packer.PackProtocolBase(PointsData);
            packer.Pack_int32(nAddMoney);
            packer.Pack_boolean(bWin);
            packer.Pack_int32(nAddPlayerExp);
            packer.Pack_int32(nAddMeltingPotExp);
            packer.Pack_uint32(uExtraItem);
            packer.PackArray(AddHeros);
            packer.PackProtocolBase(guildInfo);
            packer.PackProtocolBase(guildMyInfo);
            packer.Pack_int32(iResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            AddRewardItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            // Each nested object is rebuilt as a new instance of the named type, replacing the
            // defaults set at construction.
            AccResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            PointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
            nAddMoney = Unpacker.Get_int32();
            bWin = Unpacker.Get_boolean();
            nAddPlayerExp = Unpacker.Get_int32();
            nAddMeltingPotExp = Unpacker.Get_int32();
            uExtraItem = Unpacker.Get_uint32();
            AddHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            guildInfo = Unpacker.GetProtocolBase<GuildInfo>();
            guildMyInfo = Unpacker.GetProtocolBase<MemberObj>();
            iResult = Unpacker.Get_int32();
        }

        /// <summary>
        /// Scalars are printed in hex and nested objects in braces. For example, nAddMoney 1000
        /// gives "3e8," and bWin true gives "1,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            s += ProtocolBase.ArrayToString(AddRewardItems) + ",";
            s += "{" + AccResData.ToString() + "},";
            s += "{" + PointsData.ToString() + "},";
            s += nAddMoney.ToString("x") + ",";
            s += bWin ? "1," : "0,";
            s += nAddPlayerExp.ToString("x") + ",";
            s += nAddMeltingPotExp.ToString("x") + ",";
            s += uExtraItem.ToString("x") + ",";
            s += ProtocolBase.ArrayToString(AddHeros) + ",";
            s += "{" + guildInfo.ToString() + "},";
            s += "{" + guildMyInfo.ToString() + "},";
            s += iResult.ToString("x") + ",";

            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }


            // Reads back in exactly the order DefaultToString wrote, ending with iResult.
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.AddRewardItems)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.AccResData)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.PointsData)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddMoney)) return false;
            if (!ProtocolBase.ParseBool(ref p, ref this.bWin)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddPlayerExp)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.nAddMeltingPotExp)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref this.uExtraItem)) return false;

            if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.AddHeros)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.guildInfo)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.guildMyInfo)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.iResult)) return false;
            return true;
        }
    }

    /// <summary>
    /// 客户端请求角色爆裂返还蓝钻
    /// </summary>
    public class C2M_GetExplodeData : ProtocolBase
    {
        /// <summary>
        /// Values are stored as bytes: Success is 0, F_NO_HERO is 1 and F_CANT_EXPLODE is 2 by
        /// implicit numbering. No field of this class holds one.
        /// </summary>
        public enum ExplodeType : byte
        {
            Success = 0,
            F_NO_HERO,
            F_CANT_EXPLODE,
        }

        /// <summary>
        /// The only field of this request. It is packed as a 64-bit integer right after the base
        /// members.
        /// </summary>
        public long lExplodeHeroUID;
       
        public C2M_GetExplodeData()
        {
            ID = ProtocolID.C2M_GetExplodeData;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lExplodeHeroUID);          
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lExplodeHeroUID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";


            // Printed in hex, so a UID of 4096 becomes "1000,".
            s += this.lExplodeHeroUID.ToString("x") + ",";
          
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref this.lExplodeHeroUID)) return false;           
            return true;
        }
    }

    /// <summary>
    /// 服务端返回角色爆裂返还蓝钻
    /// </summary>
    public class M2C_GetExplodeData : ProtocolBase
    {
        /// <summary>
        /// Raw result byte, packed before both arrays and printed in hex.
        /// </summary>
        public byte cType;
        /// <summary>
        /// Both arrays default to empty rather than null, so a result with no items still packs and
        /// prints.
        /// </summary>
        public uint[] uCertainlyGets = new uint[0];            //获得物品（确定物品）
        public uint[] uOddsGets = new uint[0];                 //获得物品（概率物品）

        public M2C_GetExplodeData()
        {
            ID = ProtocolID.M2C_GetExplodeData;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Order is cType, then the certain items, then the odds items; UnpackMembers reads
            // them back the same way.
            packer.Pack_byte(cType);
            packer.PackArray(uCertainlyGets);
            packer.PackArray(uOddsGets);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cType = Unpacker.Get_byte();
            uCertainlyGets = Unpacker.GetArray_uint32();
            uOddsGets = Unpacker.GetArray_uint32();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";

            s += this.cType.ToString("x") + ",";           
            s += ProtocolBase.ArrayToString(uCertainlyGets) + ",";
            s += ProtocolBase.ArrayToString(uOddsGets) + ",";

            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }

            if (!ProtocolBase.ParseByte(ref p, ref this.cType)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.uCertainlyGets)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.uOddsGets)) return false;
            return true;
        }
    }
    /// <summary>
    /// 刷新任务剩余次数
    /// </summary>
    public class C2M_RefreshFBQuestStatus : ProtocolBase
    {
        /// <summary>
        /// Packed as a 32-bit integer followed by the boolean. With empty base text, 26 friends and
        /// invite false, DefaultToString gives "{},1a,0,".
        /// </summary>
        public int nFBFriends;
        public bool invite;
        public C2M_RefreshFBQuestStatus()
        {
            ID = ProtocolID.C2M_RefreshFBQuestStatus;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nFBFriends);
            packer.Pack_boolean(invite);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nFBFriends = Unpacker.Get_int32();
            invite = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            s += nFBFriends.ToString("x") + ",";
            s += invite ? "1,":"0,";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }
            // The unqualified ParseInt and ParseBool are the static helpers inherited from
            // ProtocolBase, the same ones other classes call with the ProtocolBase prefix.
            if (!ParseInt(ref p, ref this.nFBFriends)) return false;
            if (!ParseBool(ref p, ref this.invite)) return false;

            return true;
        }
    }
    /// <summary>
    /// 服务器返回刷新狂欢任务剩余次数
    /// </summary>
    public class M2C_RefreshFBQuestStatus : ProtocolBase
    {
        /// <summary>
        /// Has no fields of its own. Its binary form is the base members plus the optional ID, and
        /// with empty base text its text form is just "{},".
        /// </summary>
        public M2C_RefreshFBQuestStatus()
        {
            ID = ProtocolID.M2C_RefreshFBQuestStatus;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Only the base members are read, so UnpackedIndex ends right after them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // Nothing follows the base section, so after skipping past "}," the rest of p is left
            // unread.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }
            return true;
        }
    }
    /// <summary>
    /// 给予成就任务奖励
    /// </summary>
    public class M2A_GiveQuestCampaign : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Defaults to an empty array so packing works before any quest IDs are assigned.
        /// </summary>
        public uint[] uQuestID = new uint[0];
        public M2A_GiveQuestCampaign()
        {
            ID = ProtocolID.M2A_GiveQuestCampaign;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // login_id is written as a 64-bit integer, then the quest ID array; UnpackMembers
            // reads them in that order.
            packer.Pack_int64(login_id);
            packer.PackArray(uQuestID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            uQuestID = Unpacker.GetArray_uint32();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            // Hex login_id, then the array text, each followed by a comma.
            s += login_id.ToString("x") + ",";
            s += ProtocolBase.ArrayToString(uQuestID) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }
            if (!ParseLong(ref p, ref this.login_id)) return false;
            if (!ParseArray(ref p, out this.uQuestID)) return false;
            return true;
        }
    }
    /// <summary>
    /// Carries only login_id after the base members, without the quest ID list that
    /// M2A_GiveQuestCampaign sends.
    /// </summary>
    public class A2M_GiveQuestCampaign : ProtocolBase
    {
        public long login_id;
       
        public A2M_GiveQuestCampaign()
        {
            ID = ProtocolID.A2M_GiveQuestCampaign;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the single 64-bit field that PackMembers wrote.
            login_id = Unpacker.Get_int64();
           
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";
            s += login_id.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }
            if (!ParseLong(ref p, ref this.login_id)) return false;
            return true;
        }
    }

	/// <summary>
	/// Byte-backed enum: Normal_Awakening is 0, Magic_Awakening is 1 and NULL is 2. cType holds the
	/// raw byte, and GetAndSetType converts it.
	/// </summary>
	public class C2M_AwakeningRankUp : ProtocolBase
    {
		public enum AwakeningRankUpType : byte
        {
            Normal_Awakening = 0,
            Magic_Awakening,
            NULL
        }
        public long lRankUpHeroUID;
        public byte cType;
        /// <summary>
        /// Packed as a boolean after cType, and printed as "1" or "0".
        /// </summary>
        public bool bUseSpecilItem;

        /// <summary>
        /// Static and public, so it is shared by every instance and can be changed at run time. It
        /// is neither packed nor printed.
        /// </summary>
        public static int COST_MONEY = 200000;


        public C2M_AwakeningRankUp()
        {
            ID = ProtocolID.C2M_AwakeningRankUp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Order is hero UID, type byte, then the item flag; UnpackMembers and DefaultParse
            // keep that order.
            packer.Pack_int64(lRankUpHeroUID);
            packer.Pack_byte(cType);  
            packer.Pack_boolean(bUseSpecilItem);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lRankUpHeroUID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            bUseSpecilItem = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";


            s += this.lRankUpHeroUID.ToString("x") + ",";
            s += this.cType.ToString("x") + ",";         
            s += this.bUseSpecilItem ? "1,":"0,";

            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }

            if (!ProtocolBase.ParseLong(ref p, ref this.lRankUpHeroUID)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref this.cType)) return false;
            if (!ProtocolBase.ParseBool(ref p, ref this.bUseSpecilItem)) return false;
            return true;
        }

		/// <summary>
		/// Plain casts in both directions. A byte outside 0 to 2 gives an unnamed enum value rather
		/// than an error. cType 1 reads as Magic_Awakening, and assigning NULL stores 2.
		/// </summary>
		public AwakeningRankUpType GetAndSetType { get { return (AwakeningRankUpType)cType; } set { this.cType = (byte)value; } }
    }

    public class M2C_AwakeningRankUp : ProtocolBase
    {
        //服务器结果消息
        public enum RankUpResult : byte
        {
            /// <summary>
            /// Byte values run 0 to 4 in declaration order, with Success as 0. cResult holds one of
            /// them.
            /// </summary>
            Success = 0,
            F_NOT_ENOUGH_MONEY,
            F_NOT_ENOUGH_ITEMS,
            F_NO_HERO,
            F_CANT_RANKUP
        }

        public long lRankUpHeroUID;
        public byte cType;
        /// <summary>
        /// Raw byte for RankUpResult, read and written through GetAndSetResult.
        /// </summary>
        public byte cResult;

        /// <summary>
        /// Unlike the other members it has no initializer; UnpackMembers and DefaultParse assign
        /// it.
        /// </summary>
        public DB_ITEM_DATA[] itemData;

        /// <summary>
        /// Starts as a new instance, as does accResData below, so packing and printing have an
        /// object to write.
        /// </summary>
        public DB_HERO_DATA HeroDBdata = new DB_HERO_DATA();
        public M2C_AccResData accResData = new M2C_AccResData();
        public M2C_AwakeningRankUp()
        {
            ID = ProtocolID.M2C_AwakeningRankUp;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Wire order is UID, type, result, hero data, resource data, then the item array. This
        /// differs from declaration order; only this order must match UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lRankUpHeroUID);
            packer.Pack_byte(cType);           
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(HeroDBdata);
            packer.PackProtocolBase(accResData);
            packer.PackArray(itemData);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                var protocolID = Unpacker.GetU32();
                ID = (ProtocolID)protocolID;
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lRankUpHeroUID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            cResult = Unpacker.Get_byte();
            HeroDBdata = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            itemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},";
            else s = "{},";


            s += this.lRankUpHeroUID.ToString("x") + ",";
            s += this.cType.ToString("x") + ",";        
            s += this.cResult.ToString("x") + ",";
            s += "{" + this.HeroDBdata.ToString() + "},";
            s += "{" + this.accResData.ToString() + "},";
            // The item array comes last in the text form, matching its last place in the binary
            // form.
            s += ProtocolBase.ArrayToString(itemData) + ",";       

            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int ptr = p.IndexOf("},");
                if (ptr >= 0) p = p.Substring(ptr + 2);
            }

            // Parse order mirrors DefaultToString: long, two bytes, two nested protocols, then the
            // array.
            if (!ProtocolBase.ParseLong(ref p, ref this.lRankUpHeroUID)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref this.cType)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref this.cResult)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.HeroDBdata)) return false;
            if (!ProtocolBase.ParseProtocol(ref p, out this.accResData)) return false;
            if (!ProtocolBase.ParseArray(ref p, out this.itemData)) return false;
            return true;
        }

		/// <summary>
		/// Reuses the request's enum so the type byte means the same thing in both directions.
		/// cType 0 reads as Normal_Awakening.
		/// </summary>
		public C2M_AwakeningRankUp.AwakeningRankUpType GetAndSetType { get { return (C2M_AwakeningRankUp.AwakeningRankUpType)cType; } set { this.cType = (byte)value; } }
        /// <summary>
        /// Plain cast of cResult. For example, 3 reads as F_NO_HERO and assigning Success stores 0.
        /// </summary>
        public RankUpResult GetAndSetResult { get { return (RankUpResult)cResult; } set { this.cResult = (byte)value; } }
    }
}
