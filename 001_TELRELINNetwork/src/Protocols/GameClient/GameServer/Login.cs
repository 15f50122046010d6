/*
 * Declares a set of message classes, each a ProtocolBase or ProtocolToClient subclass with public
 * fields. Every class follows one pattern: the constructor fixes ID, DefaultPack writes an
 * optional 32-bit ID and then calls PackMembers, and DefaultUnpack reads the optional ID, calls
 * UnpackMembers and stores the final reader position. The member methods always run the base
 * version first and then handle the class's own fields in declaration order. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse of a class must therefore list the same fields
 * in the same order. The text form is "{base}," followed by each field and a comma, with integers
 * in lowercase hex.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //
    // 뗌접，著돕객
    //
    public class RequestLogin : ProtocolBase
    {
        /// <summary>
        /// This is an unsigned 32-bit value, and its text form is hex: 4096 is written as "1000,".
        /// </summary>
        public uint login_id;

        // * 矜업轟call속윈，쭉서close矜업
        public string pAccount = string.Empty;			        // 璘瀝瓦：蒿
        /// <summary>
        /// Both strings start empty rather than null, so a freshly built request has defined values
        /// for every field.
        /// </summary>
        public string pPwd = string.Empty;			            // 璘瀝瓦：쵸쒸

        public RequestLogin()
        {
            // The ID must be set here because DefaultPack writes it, while DefaultUnpack only
            // overwrites it when unpackID is true.
            ID = ProtocolID.RequestLogin;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // With packID true the wire layout is: four-byte ID, base members, login_id, pAccount,
            // pPwd.
            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // This order fixes the binary layout. UnpackMembers must read login_id, pAccount and
            // pPwd in exactly this order, or every later field is misread.
            packer.Pack_uint32(login_id);
            packer.Pack_string(pAccount);
            packer.Pack_string(pPwd);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // A new unpacker starts at the front of UnpackData, so the buffer must begin where
            // this message begins.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The reads mirror PackMembers one for one, so a new field must be added at the same
            // position in both methods.
            login_id = Unpacker.Get_uint32();
            pAccount = Unpacker.Get_string();
            pPwd = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";

            // Example: with login_id 255, account "a", password "b" and an empty base, the text is
            // "{},ff,a,b,".
            txt += login_id.ToString("x") + ",";
            txt += pAccount + ",";
            txt += pPwd + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // A leading brace marks the base section that DefaultToString emits; text without one
            // is parsed as the class's own fields only.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            // Each Parse call consumes its field from the front of p. The first failure returns
            // false, and any fields parsed before it stay assigned.
            if (!ParseUInt(ref p, ref login_id)) return false;
            if (!ParseString(ref p, ref pAccount)) return false;
            if (!ParseString(ref p, ref pPwd)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries sixteen arrays in one message. Each starts as an empty array, so no field is null
    /// until it is assigned.
    /// </summary>
    public class A2M_LoadMainWndData : ProtocolToClient
    {

        public DB_HERO_DATA[] HeroDats = new DB_HERO_DATA[] { };

        // event
        public DB_EVENTBOOK_DATA[] EventBookDatas = new DB_EVENTBOOK_DATA[] { };

        // equip기록
        public DB_LOG_EQUIP[] LogEquips = new DB_LOG_EQUIP[] { };

        // 胡肅菱蕨
        public DB_LOG_HERO[] LogHeros = new DB_LOG_HERO[] { };

        // 怜球샘쇌鑒앴
        public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[] { };

        // ob鑒앴
        public DB_MAP_DATA[] MapDatas = new DB_MAP_DATA[] { };

        // item鑒앴
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[] { };

        /// <summary>
        /// ShopDatas, InviteRewards and AccChargeDatas hold fixed places in the same sequence as
        /// the commented fields; their position matters as much as their type.
        /// </summary>
        public DB_SHOP_DATA[] ShopDatas = new DB_SHOP_DATA[] { };

        // 均。덜뙈鑒앴
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[] { };

        // 뚤뚠宮份鑒앴
        public DB_PARTY[] Party = new DB_PARTY[] { };

        // quest鑒앴
        public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[] { };

        // achievement鑒앴
        public DB_ACHIEVEMENT_DATA[] AchievementDatas = new DB_ACHIEVEMENT_DATA[] { };

        // 변鑒
        public CLIENT_FRIEND_DATA[] FriendDatas = new CLIENT_FRIEND_DATA[] { };

        public DB_InviteReward[] InviteRewards = new DB_InviteReward[] { };

        public DB_ACC_CHARGE_DATA[] AccChargeDatas = new DB_ACC_CHARGE_DATA[] { };

        // Facebook샙콘屢蛟잿뚠
        public DB_FBShare_DATA[] FBShareDatas = new DB_FBShare_DATA[] { };

        public A2M_LoadMainWndData()
        {
            ID = ProtocolID.A2M_LoadMainWndData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // Whether or not the ID is written, the sixteen arrays follow the base members
            // directly.
            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The arrays are written back to back, with no per-field tag added by this class. This
            // order is therefore the only link to the reads in UnpackMembers.
            packer.PackArray(HeroDats);
            packer.PackArray(EventBookDatas);
            packer.PackArray(LogEquips);
            packer.PackArray(LogHeros);
            packer.PackArray(TechDatas);
            packer.PackArray(MapDatas);
            packer.PackArray(ItemDatas);
            packer.PackArray(ShopDatas);
            packer.PackArray(AdvantureDatas);
            packer.PackArray(Party);
            packer.PackArray(QuestDatas);
            packer.PackArray(AchievementDatas);
            packer.PackArray(FriendDatas);
            packer.PackArray(InviteRewards);
            packer.PackArray(AccChargeDatas);
            packer.PackArray(FBShareDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // unpackID must agree with the packID used when packing; otherwise the first array
            // would be read from the ID's bytes, or the ID from the array's.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each read replaces the field with a new array. The generic type must match what was
            // packed at that position, since position alone identifies the field.
            HeroDats = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            EventBookDatas = Unpacker.GetArray_ProtocolBase<DB_EVENTBOOK_DATA>();
            LogEquips = Unpacker.GetArray_ProtocolBase<DB_LOG_EQUIP>();
            LogHeros = Unpacker.GetArray_ProtocolBase<DB_LOG_HERO>();
            TechDatas = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
            MapDatas = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>();
            ItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            ShopDatas = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
            AdvantureDatas = Unpacker.GetArray_ProtocolBase<DB_ADVANTURE_DATA>();
            Party = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
            QuestDatas = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
            AchievementDatas = Unpacker.GetArray_ProtocolBase<DB_ACHIEVEMENT_DATA>();
            FriendDatas = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            InviteRewards = Unpacker.GetArray_ProtocolBase<DB_InviteReward>();
            AccChargeDatas = Unpacker.GetArray_ProtocolBase<DB_ACC_CHARGE_DATA>();
            FBShareDatas = Unpacker.GetArray_ProtocolBase<DB_FBShare_DATA>();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // HeroDats
            txt += ArrayToString(HeroDats) + ",";// DB_HERO_DATA[]
            // EventBookDatas
            txt += ArrayToString(EventBookDatas) + ",";// DB_EVENTBOOK_DATA[]
            // LogEquips
            txt += ArrayToString(LogEquips) + ",";// DB_LOG_EQUIP[]
            // LogHeros
            txt += ArrayToString(LogHeros) + ",";// DB_LOG_HERO[]
            // TechDatas
            txt += ArrayToString(TechDatas) + ",";// DB_TECH_DATA[]
            // MapDatas
            txt += ArrayToString(MapDatas) + ",";// DB_MAP_DATA[]
            // ItemDatas
            txt += ArrayToString(ItemDatas) + ",";// DB_ITEM_DATA[]
            // ShopDatas
            txt += ArrayToString(ShopDatas) + ",";// DB_SHOP_DATA[]
            // AdvantureDatas
            txt += ArrayToString(AdvantureDatas) + ",";// DB_ADVANTURE_DATA[]
            // Party
            txt += ArrayToString(Party) + ",";// DB_PARTY[]
            // QuestDatas
            txt += ArrayToString(QuestDatas) + ",";// DB_QUEST_DATA[]
            // AchievementDatas
            txt += ArrayToString(AchievementDatas) + ",";// DB_ACHIEVEMENT_DATA[]
            // FriendDatas
            txt += ArrayToString(FriendDatas) + ",";// CLIENT_FRIEND_DATA[]
            // InviteRewards
            txt += ArrayToString(InviteRewards) + ",";// DB_InviteReward[]
            // AccChargeDatas
            txt += ArrayToString(AccChargeDatas) + ",";// DB_ACC_CHARGE_DATA[]
            // FBShareDatas
            txt += ArrayToString(FBShareDatas) + ",";// DB_FBShare_DATA[]

            // By now txt holds the base section followed by sixteen ArrayToString entries, each
            // ending in a comma, in the order DefaultParse reads them.
            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }

            // HeroDats
            if (!ParseArray<DB_HERO_DATA>(ref p, out HeroDats)) return false;
            // EventBookDatas
            if (!ParseArray<DB_EVENTBOOK_DATA>(ref p, out EventBookDatas)) return false;
            // LogEquips
            if (!ParseArray<DB_LOG_EQUIP>(ref p, out LogEquips)) return false;
            // LogHeros
            if (!ParseArray<DB_LOG_HERO>(ref p, out LogHeros)) return false;
            // TechDatas
            if (!ParseArray<DB_TECH_DATA>(ref p, out TechDatas)) return false;
            // MapDatas
            if (!ParseArray<DB_MAP_DATA>(ref p, out MapDatas)) return false;
            // ItemDatas
            if (!ParseArray<DB_ITEM_DATA>(ref p, out ItemDatas)) return false;
            // ShopDatas
            if (!ParseArray<DB_SHOP_DATA>(ref p, out ShopDatas)) return false;
            // AdvantureDatas
            if (!ParseArray<DB_ADVANTURE_DATA>(ref p, out AdvantureDatas)) return false;
            // Party
            if (!ParseArray<DB_PARTY>(ref p, out Party)) return false;
            // QuestDatas
            if (!ParseArray<DB_QUEST_DATA>(ref p, out QuestDatas)) return false;
            // AchievementDatas
            if (!ParseArray<DB_ACHIEVEMENT_DATA>(ref p, out AchievementDatas)) return false;
            // FriendDatas
            if (!ParseArray<CLIENT_FRIEND_DATA>(ref p, out FriendDatas)) return false;
            // InviteRewards
            if (!ParseArray<DB_InviteReward>(ref p, out InviteRewards)) return false;
            // AccChargeDatas
            if (!ParseArray<DB_ACC_CHARGE_DATA>(ref p, out AccChargeDatas)) return false;
            // FBShareDatas
            if (!ParseArray<DB_FBShare_DATA>(ref p, out FBShareDatas)) return false;

            // Reaching here means all sixteen arrays parsed. Because ParseArray writes through
            // out, every array reached before a failure has already been overwritten.
            return true;
        }
    }

    public class M2A_DeleteQuest : ProtocolBase
    {
        /// <summary>
        /// Unlike RequestLogin's unsigned 32-bit login_id, this one is signed 64-bit; it is packed
        /// with Pack_int64 and parsed with ParseLong.
        /// </summary>
        public long login_id;

        /// <summary>
        /// There is no initializer, so the array is null until it is assigned or unpacked.
        /// </summary>
        public uint[] uQuestIDs;

        public M2A_DeleteQuest()
        {
            // The ID set here is the only thing in the wire data that names this message type.
            ID = ProtocolID.M2A_DeleteQuest;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            // The ID array follows the 64-bit login_id, and GetArray_uint32 reads it back at the
            // same position.
            packer.PackArray(uQuestIDs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            // The whole array is replaced by a new one read from the buffer, not merged into the
            // old one.
            uQuestIDs = Unpacker.GetArray_uint32();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // A negative login_id prints as its two's-complement hex, so -1 becomes
            // "ffffffffffffffff,".
            txt += login_id.ToString("x") + ",";

            txt += ArrayToString(uQuestIDs) + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            if (!ParseLong(ref p, ref login_id)) return false;
            // No type argument is given here; the compiler infers uint from the out argument
            // uQuestIDs.
            if (!ParseArray(ref p, out uQuestIDs)) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds two arrays of the same DB_QUEST_DATA type, so in both the binary and the text forms
    /// only their position tells them apart.
    /// </summary>
    public class M2A_SaveQuest : ProtocolBase
    {
        // quest鑒앴
        public DB_QUEST_DATA[] QuestDatas;

        /// <summary>
        /// Like QuestDatas, this has no initializer and is null until it is assigned or unpacked.
        /// </summary>
        public DB_QUEST_DATA[] acceptQuestDatas;

        public M2A_SaveQuest()
        {
            ID = ProtocolID.M2A_SaveQuest;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(QuestDatas);
            packer.PackArray(acceptQuestDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Both arrays hold DB_QUEST_DATA, so swapping the two reads on one side only would not
            // cause a decode error; the arrays would simply trade places.
            QuestDatas = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
            acceptQuestDatas = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            // The two arrays each get a comma after their ArrayToString text, in the same order
            // DefaultParse reads them back.
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            txt += ArrayToString(QuestDatas) + ",";

            txt += ArrayToString(acceptQuestDatas) + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            if (!ParseArray<DB_QUEST_DATA>(ref p, out QuestDatas)) return false;

            if (!ParseArray<DB_QUEST_DATA>(ref p, out acceptQuestDatas)) return false;
            return true;
        }
    }

    // M2C_FinishKnockAchievement
    public class M2C_FinishKnockAchievement : ProtocolBase
    {
        /// <summary>
        /// The values are ACHIEVEMENT = 1 and QUEST = 2, the second by implicit increment; the byte
        /// base type matches the width of cSendType.
        /// </summary>
        public enum SEND_TYPE : byte
        {
            ACHIEVEMENT = 1,
            QUEST,              // 任務
        }

        /// <summary>
        /// Stored as a raw byte rather than as SEND_TYPE, so callers cast when they set or test it;
        /// nothing in this class limits it to 1 or 2.
        /// </summary>
        public byte cSendType;
        /// <summary>
        /// The element type is DB_QUEST_DATA, and UnpackMembers and DefaultParse both read that
        /// same type.
        /// </summary>
        public DB_QUEST_DATA[] AchievementDatas = new DB_QUEST_DATA[] { };
        public string pKnockQuestID = string.Empty;

        public M2C_FinishKnockAchievement()
        {
            ID = ProtocolID.M2C_FinishKnockAchievement;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The layout is one byte, then the array, then the string. That single byte shifts
            // every later field, so it must be read back with Get_byte.
            packer.Pack_byte(cSendType);
            packer.PackArray(AchievementDatas);
            packer.Pack_string(pKnockQuestID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The read order matches PackMembers, so the byte has to be consumed before the array
            // starts.
            cSendType = Unpacker.Get_byte();
            AchievementDatas = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
            pKnockQuestID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // A cSendType of 2 is written as "2,"; values above 9 use hex letters, so 10 is
            // written as "a,".
            txt += cSendType.ToString("x") + ",";
            txt += ArrayToString(AchievementDatas) + ",";
            txt += pKnockQuestID + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            if (!ParseByte(ref p, ref cSendType)) return false;
            if (!ParseArray<DB_QUEST_DATA>(ref p, out AchievementDatas)) return false;
            if (!ParseString(ref p, ref pKnockQuestID)) return false;
            return true;
        }
    }

    // A2M_FinishKnockAchievement
    public class A2M_FinishKnockAchievement : ProtocolToClient
    {
        /// <summary>
        /// This is the only field. It carries a string of the same name and type as the one at the
        /// end of M2C_FinishKnockAchievement, with no type byte or array.
        /// </summary>
        public string pKnockQuestID = string.Empty;

        public A2M_FinishKnockAchievement()
        {
            ID = ProtocolID.A2M_FinishKnockAchievement;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pKnockQuestID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pKnockQuestID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // Example: with an empty base and pKnockQuestID "q1", the text is "{},q1,".
            txt += pKnockQuestID + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            if (!ParseString(ref p, ref pKnockQuestID)) return false;
            return true;
        }
    }

    public class DB_HERO_RANK_DATA : ProtocolBase
    {
        /// <summary>
        /// Starts as a new DB_HERO_DATA, so DefaultToString can call into it right away. pName has
        /// no initializer and stays null until it is set.
        /// </summary>
        public DB_HERO_DATA DBHeroData = new DB_HERO_DATA();

        public string pName;

        public DB_HERO_RANK_DATA()
        {
            ID = ProtocolID.DB_HERO_RANK_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record is packed with packID false, so no ID comes before it.
            // GetProtocolBase in UnpackMembers also passes false, and the two flags must change
            // together.
            packer.PackProtocolBase(DBHeroData, false);
            packer.Pack_string(pName);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // This replaces the instance created by the field initializer with one read from the
            // buffer.
            DBHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            pName = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // The nested record's ToString text is wrapped in its own braces, so the output has
            // two brace sections: the base one first, then this one.
            txt += "{" + DBHeroData.ToString() + "},";
            txt += pName + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            // ParseProtocol fills DBHeroData through out, replacing the existing instance before
            // pName is parsed.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out DBHeroData)) return false;
            if (!ParseString(ref p, ref pName)) return false;
            return true;
        }
    }

    public class A2M_AddHeroGP : ProtocolToClient
    {
        /// <summary>
        /// This is signed 32-bit; in text form a negative value appears as two's-complement hex, so
        /// -5 becomes "fffffffb,".
        /// </summary>
        public int nRecover;

        public A2M_AddHeroGP()
        {
            ID = ProtocolID.A2M_AddHeroGP;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nRecover);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // This is the only field after the base members, so the body ends right after this
            // read.
            nRecover = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            txt += nRecover.ToString("x") + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            if (!ParseInt(ref p, ref nRecover)) return false;
            return true;
        }
    }

    public class A2M_RefreshLoginTime : ProtocolToClient
    {
        /// <summary>
        /// RefreshID and lLoginTime are signed 64-bit, uID is unsigned 32-bit and cSubSet is a
        /// single byte. Each is handled by the matching-width pack, get and parse call.
        /// </summary>
        public long RefreshID;

        public long lLoginTime;

        public uint uID;

        public byte cSubSet;

        public A2M_RefreshLoginTime()
        {
            ID = ProtocolID.A2M_RefreshLoginTime;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is RefreshID, lLoginTime, uID, cSubSet. UnpackMembers, DefaultToString and
            // DefaultParse all repeat this sequence.
            packer.Pack_int64(RefreshID);
            packer.Pack_int64(lLoginTime);
            packer.Pack_uint32(uID);
            packer.Pack_byte(cSubSet);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            RefreshID = Unpacker.Get_int64();
            lLoginTime = Unpacker.Get_int64();
            // uID is read as unsigned 32-bit, the same width it was packed with, so cSubSet is
            // taken from the correct byte after it.
            uID = Unpacker.Get_uint32();
            cSubSet = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            // Example: RefreshID 16, lLoginTime 255, uID 1 and cSubSet 0 with an empty base give
            // "{},10,ff,1,0,".
            txt += RefreshID.ToString("x") + ",";
            txt += lLoginTime.ToString("x") + ",";
            txt += uID.ToString("x") + ",";
            txt += cSubSet.ToString("x") + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            // If parsing fails at uID, for instance, RefreshID and lLoginTime are already set from
            // the text when false is returned.
            if (!ParseLong(ref p, ref RefreshID)) return false;
            if (!ParseLong(ref p, ref lLoginTime)) return false;
            if (!ParseUInt(ref p, ref uID)) return false;
            if (!ParseByte(ref p, ref cSubSet)) return false;
            return true;
        }
    }

    public class A2M_RefreshLogout : ProtocolToClient
    {
        /// <summary>
        /// The only field is a signed 64-bit RefreshID, of the same name and type as the first
        /// field of A2M_RefreshLoginTime.
        /// </summary>
        public long RefreshID;

        public A2M_RefreshLogout()
        {
            ID = ProtocolID.A2M_RefreshLogout;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(RefreshID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // A single 64-bit read follows the base members; nothing else is part of this
            // message's body.
            RefreshID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";
            txt += RefreshID.ToString("x") + ",";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            // For empty input DefaultParse returns true before reaching this line, so RefreshID
            // keeps its earlier value.
            if (!ParseLong(ref p, ref RefreshID)) return false;
            return true;
        }
    }
}
