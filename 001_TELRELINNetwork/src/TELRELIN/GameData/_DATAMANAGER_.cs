/*
 * Defines several master-data tables, each a class deriving from _GAMEDATA_<T>, whose field
 * initializers read named columns through the base class's getters (GetString, GetUInt, GetByte
 * and so on) as each row object is built. After the rows are loaded, some classes build static
 * indexes from them: the highest level of each workshop technology, the tutorial steps grouped and
 * ordered, and the adventure rows grouped by group number. Query helpers then read these indexes
 * or look rows up by id through GetData, so Load has to run before any of them. _EXPDATA_ works
 * differently: it turns each "expN" column into its own level-to-threshold array. _ACHIEVEMENT_
 * and the unit helpers get their display text from _STRINGDATA_.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;

using UnityEngine;

#region Work Shop
namespace TELRELIN.GameData
{
    /// <summary>
    ///  後方支援データテーブル、値保存クラス
    ///  
    /// </summary>
    public class _WORKSHOPDATA_ : _GAMEDATA_<_WORKSHOPDATA_>
    {
        public enum SHOP_TYPE : byte
        {
            GUILD       = 1,
            PERSONAL    = 2,
        }

        public enum Sort : byte
        {
            SYSTEM = 1,
            BATTLE = 2,
        }
         
        /// <summary>
        /// Values of the "type" column. IsPlayerTech splits them into player techs (1 to 13) and
        /// guild techs (14 to 16), and GetTechBonus maps each one to a TechBonus field.
        /// </summary>
        public enum Type:byte
        {
            HERO_HP_UP              = 1,
            HERO_ATK_UP             = 2,
            HERO_DEF_UP             = 3,
            AP_MAX_UP               = 4,
            XP_REWARD_UP            = 5,
            MELTING_POT_MAX_UP      = 6,
            ADVENTURE_SLOT_UP       = 7,
            FRIEND_LIMIT_UP         = 8,
            MELTING_POT_CHANGE_EXP_UP = 9,
            MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP = 10,
            HERO_SLOT_UP            = 11,
            ITEM_SLOT_UP            = 12,
            COST_LIMIT_UP           = 13,
            GUILD_MONEYTREE_LV_UP   = 14,
            GUILD_LEVEL_UP          = 15,
            GUILD_MEMBER_NUM_UP     = 16,
        }


        //--------------------------------------
        //					変　数
        //--------------------------------------
        public  string      pName           = GetString("name");//名称
        /// <summary>
        /// Any nonzero "open" value counts as open. Load only takes open rows into MaxTechLv and
        /// g_uGuildLevel1ID.
        /// </summary>
        public  bool        bOpen           = GetByte("open")>0;//開放フラグ
        public  string      pPic            = GetString("pic");//アイコン画像
        public  SHOP_TYPE   ShopType        = (SHOP_TYPE)GetByte("shop_type");//開放タイプ（ギルド・個人）

        /// <summary>
        /// Stored as a raw byte. Code that uses it casts it to Type, so a value with no matching
        /// member just falls through the switch statements.
        /// </summary>
        public  byte        cType           = GetByte("type");//タイプ（1HP/2ATK/3DEF/4AP回復・・）
        public  byte        cSort           = GetByte("sort");//系統（1システム系/2戦闘系）
        /// <summary>
        /// GetTechBonus adds this amount to the TechBonus field that matches cType, so rows of the
        /// same type stack.
        /// </summary>
        public  float       fEffect         = GetFloat("effect");//数値
        
        public  uint        uNeedTechPoint  = GetUInt("need_workshoppoint");//技術ポイント消費
        public  uint        uNeedMoney      = GetUInt("need_money");//お金消費
        public  uint        uNeedPoint      = GetUInt("need_point");//code消費

        public  uint        uPreWork        = GetUInt("pre_work");//1前提作業
        public  uint        uPreWork2       = GetUInt("pre_work2");//2前提作業
        public  uint        uPreMap         = GetUInt("pre_map");//前提エリア
        public  string      pComment        = GetString("comment");//説明文 

        /// <summary>
        /// テクノロジー、最大レベル
        /// Key ： TechID,
        /// Value ： LV
        /// </summary>
        public static SortedList<uint, uint> MaxTechLv = new SortedList<uint, uint>();

        /// <summary>
        /// ギルドLV01 ID
        /// </summary>
        public static uint g_uGuildLevel1ID = 0;
        
        //--------------------------------------
        //					論　理
        //--------------------------------------
        public _WORKSHOPDATA_()
        {

        }

        /// <summary>
        /// テーブルの読み込み処理
        /// </summary>
        public static void Load(List<System.Collections.Hashtable> Data_list)
        {
            if (Data_list == null) return;
            // MaxTechLv is cleared before the reload so that maxima from an earlier table do not
            // survive. Each open row then raises its technology's entry to its own level. For
            // example, open rows with ids 1201, 1202 and 1203 leave MaxTechLv[12] = 3.
            MaxTechLv.Clear();

            // The key delegate reads the "id" column with a default of 0 and reports whether it is
            // nonzero. Every row's key is therefore its id, and a row without an id gives no key.
            Load(Data_list, delegate(out uint key)
            {
                return (key = (uint)GetUInt("id", 0)) != 0;
            });

            foreach (_WORKSHOPDATA_ cWs in GetDataList())
            {
                if (false == cWs.bOpen) continue;
                if (MaxTechLv.ContainsKey(cWs.uTech))
                {
                    if (MaxTechLv[cWs.uTech] < cWs.uLv)
                    {
                        MaxTechLv[cWs.uTech] = cWs.uLv;
                    }
                }
                else
                {
                    MaxTechLv.Add(cWs.uTech, cWs.uLv);
                }

                // Records the id of the open GUILD_LEVEL_UP row whose level is 1. If several rows
                // match, the last one met in GetDataList order wins.
                if (((Type)cWs.cType) == Type.GUILD_LEVEL_UP && cWs.uLv == 1)
                {
                    g_uGuildLevel1ID = cWs.id;
                }

            }
        }


        /// <summary>
        /// テクノロジーのLV
        /// </summary>
        public uint uLv
        {
            // The last two decimal digits of the id give the level. For example, id 1203 is level
            // 3. Levels therefore range from 0 to 99.
            get { return id % 100; }
        }

        /// <summary>
        /// テクノロジーのID
        /// </summary>
        public uint uTech
        {
            // The id without its last two digits gives the technology. For example, id 1203
            // belongs to technology 12, so all levels of one technology share the same hundreds
            // prefix.
            get { return id / 100; }
        }

        /// <summary>
        /// プレイヤーのテクノロジーか
        /// false の場合：ギルドテクノロジー
        /// </summary>
        /// <returns></returns>
        public bool IsPlayerTech()
        {
            // The thirteen player-side types return true. GUILD_MONEYTREE_LV_UP, GUILD_LEVEL_UP,
            // GUILD_MEMBER_NUM_UP and any value outside the enum return false.
            switch ((Type)cType)
            {
                case Type.HERO_HP_UP                        : return true;
                case Type.HERO_ATK_UP                       : return true;
                case Type.HERO_DEF_UP                       : return true;
                case Type.AP_MAX_UP                         : return true;
                case Type.XP_REWARD_UP                      : return true;
                case Type.MELTING_POT_MAX_UP                : return true;
                case Type.ADVENTURE_SLOT_UP                 : return true;
                case Type.FRIEND_LIMIT_UP                   : return true;
                case Type.MELTING_POT_CHANGE_EXP_UP         : return true;
                case Type.MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP : return true;
                case Type.HERO_SLOT_UP                      : return true;
                case Type.ITEM_SLOT_UP                      : return true;
                case Type.COST_LIMIT_UP                     : return true;
            }
            return false;
        }

        #region GetTechBonus
        /// <summary>
        /// Sums the effects of the given workshop ids into a fresh TechBonus. A null array returns
        /// the untouched bonus, and ids with no matching row are skipped. A repeated id is counted
        /// once for each time it appears. For example, two HERO_HP_UP rows with effect 0.05 each
        /// add 0.1 to fHeroHpScale.
        /// </summary>
        public static TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus GetTechBonus(uint[] uTechIDs)
        {
            TechBonus tb = new TechBonus();
            if (uTechIDs == null) return tb;
            foreach(uint i in uTechIDs)
            {
                // The parameter is a uint, so this test only skips id 0.
                if (i <= 0) continue;
                _WORKSHOPDATA_ cWork = GetData(i);
                if (cWork != null)
                {
                    // GUILD_LEVEL_UP has no case here, so its rows add nothing to the bonus.
                    switch ((Type)cWork.cType)
                    {
                        case Type.HERO_HP_UP:
                            tb.fHeroHpScale += cWork.fEffect;
                            break;
                        case Type.HERO_ATK_UP:
                            tb.fHeroAtkScale += cWork.fEffect;
                            break;
                        case Type.HERO_DEF_UP:
                            tb.fHeroDefScale += cWork.fEffect;
                            break;
                        case Type.AP_MAX_UP:
                            tb.fApMaxAdd += cWork.fEffect;
                            break;
                        case Type.XP_REWARD_UP:
                            tb.fXPRewardScale += cWork.fEffect;
                            break;
                        case Type.MELTING_POT_MAX_UP:
                            tb.fMeltingPotMaxAdd += cWork.fEffect;
                            break;
                        case Type.ADVENTURE_SLOT_UP:
                            tb.fAdventureSlotAdd += cWork.fEffect;
                            break;
                        case Type.FRIEND_LIMIT_UP:
                            tb.fFriendLimitAdd += cWork.fEffect;
                            break;
                        case Type.MELTING_POT_CHANGE_EXP_UP:
                            tb.fMeltingPotChangeExpAdd += cWork.fEffect;
                            break;
                        case Type.MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP:
                            tb.fMainStoryBattleDropItemProbAdd += cWork.fEffect;
                            break;
                        case Type.HERO_SLOT_UP:
                            tb.fHeroSlotAdd += cWork.fEffect;
                            break;
                        case Type.ITEM_SLOT_UP:
                            tb.fPackSlotAdd += cWork.fEffect;
                            break;
                        case Type.COST_LIMIT_UP:
                            tb.fCostLimitAdd += cWork.fEffect;
                            break;
                        case Type.GUILD_MONEYTREE_LV_UP:
                            tb.fMoneyTreeShakeMoney += cWork.fEffect;
                            break;
                        case Type.GUILD_MEMBER_NUM_UP:
                            tb.fGuildMemberLimit += cWork.fEffect;
                            break;
                    }
                }
            }
            return tb;
        }
        #endregion
    };
}
#endregion
#region NewHand
namespace TELRELIN.GameData
{
    //新手引導　テーブル、データ格納クラス
    public class _NEWHAND_ : _GAMEDATA_<_NEWHAND_>
    {
        /// <summary>
        /// テーブルグループID
        /// グループごとにひとつのストーリー展開
        /// </summary>
        public enum GROUP
        {
            FIRST_LOGIN_IN                  = 1, //初回ログイン
            CREATE_ROLE_SUCCESS             = 2, //キャラ名前成功
            FIRST_TEAM_EDIT                 = 3, //初回構成変更
            BATTLE                          = 4, //バトル開始
            BATTLE_REPORT                   = 5, //レポート
            MAIN_SCREEN                     = 6, //ロビー画面
            FIRST_DRAW_CARD                 = 7, //初回ガチャ
            SECOND_TEAM_EDIT                = 8, //2回目構成変更
            SECOND_MAP_WND                  = 9, //2回目マップ
            FIRST_ACYIVITY                  = 10,//初回アクティビティ

            FIRST_HERO_LV_UP                = 11,//初回ヒーロー強化
            FIRST_HERO_RANK_UP              = 12,//初回ヒーローランクアップ
            FIRST_EQUIP                     = 13,//初回装備付け替え
            FIRST_SELL_HERO                 = 14,//初回ヒーロー絶版
            FIRST_EAT_HERO                  = 15,//初回ヒーロー混ぜる

            FIRST_ADVANTURE                 = 16,//初回アドベンチャー
            FIRST_WORKSHOP                  = 17,
            FIRST_GUILD_WND                 = 18,//初回ギルド
            FIRST_MONEY_TREE                = 19,//初回マネーツリー
            FIRST_QUEST                     = 20,//初回クエスト
            FIRST_ACHIEVEMENT               = 21,//初回アチーブメント
            FIRST_EQUIP_UPGRADE             = 22,//初回装備強化
            FIRST_EQUIP_CHANGE              = 23,//初回装備変換
            FIRST_HERO_LV_UP_SUCCESS        = 24,//ヒーロー強化成功
            FIRST_EAT_HERO_SUCCESS          = 25,//ヒーロー混ぜる成功
            FIRST_JOIN_GUILD_SUCCESS        = 26,//ギルド参加成功
            FIRST_START_ADVANTURE           = 27,//ｱﾄﾞﾍﾞﾝﾁｬｰ開始
            FIRST_FINISH_QUEST              = 28,//ｸｴｽﾄ完了報告
            LV_2                            = 29,//親しさレベルが2になった時
            LV_5                            = 30,//親しさレベルが5になった時
            LV_10                           = 31,//親しさレベルが10になった時
            LV_20                           = 32,//親しさレベルが20になった時
            LV_30                           = 33,//親しさレベルが30になった時
            LV_40                           = 34,//親しさレベルが40になった時
            LV_50                           = 35,//親しさレベルが50になった時
            TEACH_DRAW_CARD                 = 36,//初回ガチャチュートリアル
            FIRST_INVITE_CODE               = 37,//初回招待コード入力
            TEACH_HERO_RANK_UP              = 38,//ヒーローランクアップチュートリアル
            TEACH_BATTLE_LOSE               = 39,//初回戦闘敗北調教開始
            QUEST_SERIES                    = 40,//クエストシリーズ
            LEVELUP_SERIES                  = 41,//ヒーローレベルアップチュートリアル
            RANKUP_SERIES                   = 42,//ヒーローランクアップ(ナビなし)
            PVP_SYSTEM_GUIDE                = 43,//PVPシステム説明
            PVE_SYSTEM_GUIDE                = 44,//PVEシステム説明
            PRINCESS_SYSTEM_GUIDE           = 45,//姫システム説明
            GUILD_MISSION_SYSTEM_GUIDE      = 46,//ギルドミッションシステム説明
            EXPLODE_SYSTEM_GUIDE            = 47,//魔極システム説明
            GUILD_MISSION_CLEAR_GUIDE       = 48,//ギルドミッションクリア
            FIRST_ADD_FRIEND                = 49,//初回フレンド追加
            BOSS_FIGHT_GUIDE                = 50,//ボス戦説明
            UNDERGROUND_PVP_GUIDE           = 51,//地下闘技場説明
            HIT_WALL_FIRST                  = 52,//引退チュートリアル1
            HIT_WALL_MIDDLE                 = 53,//引退チュートリアル2
            HIT_WALL_FINAL                  = 54,//引退チュートリアル3
            IMMEDIATE_FIRST                 = 55,//招来チュートリアル1
            IMMEDIATE_MIDDLE                = 56,//招来チュートリアル2
            IMMEDIATE_FINAL                 = 57,//招来チュートリアル3
            HELP_ITEMMENU                   = 101,//アイテムメニュー開いた
            HELP_HEROWND                    = 102,//ヒーローを開いた
            HELP_HEROMENU                   = 103,//ヒーローウィンドを開いた
            HELP_PRINCESS                   = 104,//姫を開く
            // Groups the tutorial windows (OnlyForBattle, NewHandWnd) name that no group above
            // stands for; they take free numbers, so they play only once a table row carries them.
            OPEN_REVIEW                     = 105,
            MAIN_MAP_PAGE_ONE               = 106,
            MAIN_MAP_PAGE_TWO               = 107,
            MAIN_MAP_PAGE_THREE             = 108,
            MAIN_MAP_PAGE_FOUR              = 109,
            TEACHER                         = 110,
            SKILL                           = 111,
            CREW_SEA                        = 112,
        }

        /// <summary>
        /// 再生タイプ
        /// </summary>
        public enum PLAY_TYPE
        {
            PIC     = 1,//写真表示
            WORD    = 2,//文章表示
            CLICK   = 3,//クリック待ち
            ONLY_FOR_BATTLE = 4,//戦闘のみ
        }

        /// <summary>
        /// 立ち絵の位置
        /// </summary>
        public enum SPEAKER_SIDE
        {
            LEFT    = 1,//左
            RIGHT   = 2,//右
        }


        #region 変 数
        //順番を決める数字
        public  uint    uGroup              = GetUInt("group");

        /// <summary>
        /// The position of this step within its group. Load uses it as the key of the inner sorted
        /// list, so steps play in ascending order.
        /// </summary>
        public  uint    uOrder              = GetUInt("order");

        //文章負け写真かの再生タイプ
        public  PLAY_TYPE   PlayType        = (PLAY_TYPE)GetByte("type");
         
        //スピーカー名前
        public  string  pSpeakerName        = GetString("speaker");

        //立ち絵位置
        public  SPEAKER_SIDE  SpeakerSide   = (SPEAKER_SIDE)GetByte("speaker_pos");

        //立ち絵画像
        public  string  pSpeakerPic         = GetString("speaker_pic");

        //コメント内容
        public  string  pComment            = GetString("comment");
         
        //クリックエリア
        public  string  pClickArea          = GetString("click_area");
        #endregion 



        #region 論理
        public _NEWHAND_()
        {

        }

        public static uint EquipUpgradePresentItemID = 300000; //装備強化チュートリアル時にプレゼントされるアイテムID
        public static uint RankUpPresentItemID = 300016; //ランクアップチュートリアル時にプレゼントされるアイテムID

        //テーブルの読み込み処理
        public static SortedList<uint, SortedList<uint, _NEWHAND_>> Group = new SortedList<uint, SortedList<uint, _NEWHAND_>>();
        /// <summary>
        /// Rebuilds Group, which maps a group number to that group's steps keyed by uOrder. Group
        /// is cleared first so that rows from an earlier load do not mix with the new ones.
        /// </summary>
        public static void Load(List<System.Collections.Hashtable> Data_list)
        {
            if (Data_list == null) return;

            Group.Clear();
            Load(Data_list, delegate(out uint key)
            {
                return (key = (uint)GetUInt("id", 0)) != 0;
            });

            // Each row is filed under its uGroup, and a new inner list is created the first time a
            // group appears. SortedList.Add throws ArgumentException if two rows in the same group
            // share a uOrder value.
            foreach (_NEWHAND_ newHand in GetDataList())
            {
                if (Group.ContainsKey(newHand.uGroup))
                {
                    Group[newHand.uGroup].Add(newHand.uOrder, newHand);
                }
                else
                {
                    SortedList<uint, _NEWHAND_> NewHand = new SortedList<uint, _NEWHAND_>();
                    NewHand.Add(newHand.uOrder, newHand);
                    Group.Add(newHand.uGroup, NewHand);
                }
            }
        }

        #endregion
    }
}
#endregion
#region ReportTalk 勝負確定演出
namespace TELRELIN.GameData
{
	/// <summary>
	/// 戦報のコメント
	/// </summary>
    public class _REPORTTALK_ : _GAMEDATA_<_REPORTTALK_>
    {
        public uint     uID         = GetUInt("id");
        public string   pName       = GetString("name");
        /// <summary>
        /// Candidate win lines. Entries may be null or empty, and the random picker skips those.
        /// </summary>
        public string[] pText       = GetStringToArray( "text", 10 );
        /// <summary>
        /// Returned on a loss in place of any random line.
        /// </summary>
        public string   pfailText   = GetString( "failtext" );

        //----------------------------------------------------------------
        // IDからランダムなコメントのインデックスを取得します
        //----------------------------------------------------------------
        public static int GetReportTalkRandomIndex( uint uID )
        {
            // Stays -1 when the id is unknown or every text entry is empty, and GetReportTalk
            // treats that as "no line".
            int index = -1;
            _REPORTTALK_ data = GetData( uID );
            if ( data != null )
            {
                // Collects the indices of the non-empty entries so that the random pick only lands
                // on real text.
                List<int> useValue = new List<int>();
               
                for ( int i = 0; i < data.pText.Length; i++ )
                {
                    if ( String.IsNullOrEmpty ( data.pText[i] ) == true )
                    {
                      continue;
                    }

                    useValue.Add( i );   
                }

                if ( useValue.Count != 0 )
                {
                    // Reduces the random integer modulo the number of usable entries. For example,
                    // if pText is ["a", "", "b"], useValue is [0, 2], and a random value of 7
                    // gives r = 1, which selects index 2.
                    int r = ( Utility.GetRandomInt() % useValue.Count() );
                    index = useValue[r];
                }
            }

            return index;
        }

        //----------------------------------------------------------------
        // IDからランダムなコメントを取得し返します
        //----------------------------------------------------------------
        public static string GetReportTalk( uint uID, bool bWinOrLose )
        {
            _REPORTTALK_ data = GetData( uID );
            if ( data != null )
            {
                // A loss returns pfailText straight away without looking at pText, and that value
                // may be empty.
                if ( bWinOrLose == false)
                {
                    return data.pfailText;
                }

                int index = GetReportTalkRandomIndex( uID );
                // The bounds check also rejects the -1 that the picker returns when it has nothing
                // to choose. Unknown ids and empty picks both end in String.Empty.
                if ( index >= 0 && index < data.pText.Length )
                {
                    return data.pText[index];
                }
            }
            return String.Empty;
        }
    }
}
#endregion
#region Achievement
namespace TELRELIN.GameData
{
    /// <summary>
    ///  実績
    ///  
    /// </summary>
    public class _ACHIEVEMENT_ : _GAMEDATA_<_ACHIEVEMENT_>
    {
        public uint   uCost = GetUInt("cost");
        public string pComment = GetString("comment");
        public int    nGetMoney = GetInt("money");
        /// <summary>
        /// Item ids of the reward. GetRewardString skips any id that _ITEMDATA_ cannot resolve.
        /// </summary>
        public uint[] uItems = GetUIntToArray("item", 3);

        public _ACHIEVEMENT_()
        {

        }

        //報酬の説明を返す
        public string GetRewardString()
        {
            // Builds one line per reward. For example, money 500 with items A and B gives "\n500"
            // followed by the text of string 101, then "\nA\nB". With no money, the result is
            // "A\nB".
            string  retStr = string.Empty;
            // The money line always starts with a newline, so a result that includes money begins
            // with a line break.
            if (nGetMoney != 0)
            {
                retStr += "\n" + nGetMoney + TELRELIN.GameData._STRINGDATA_.GetString(101);
            }
            foreach (uint itemID in uItems)
            {
                _ITEMDATA_ cItemdata = _ITEMDATA_.GetData(itemID);
                if(cItemdata != null)
                {
                    // A separator is added only once something is already in the result, so the
                    // first item line has no leading newline when there is no money.
                    if(retStr !=string.Empty)retStr += "\n";
                    retStr += cItemdata.pName;
                }
            }
            return retStr;
        }

    };
}
#endregion
#region Advantrue
namespace TELRELIN.GameData
{
    //アドベンチャーのグループ名とリスト名がDDで多数と少数が入れ替わっているので注意
    //アドベンチャー　テーブル、データ格納クラス
    public class _ADVANTRUE_ : _GAMEDATA_<_ADVANTRUE_>
    {

        public enum CostType
        {
            POINT = 0,
            MONEY = 1,
        }

        //アドベンチャーのグループリスト
        public static SortedList<int, List<_ADVANTRUE_>> AdvantureGroupList = new SortedList<int, List<_ADVANTRUE_>>();
        

        /// <summary>
        /// The grouping key. It is already set when the constructor body runs, because field
        /// initializers run first.
        /// </summary>
        public int      nGroup              = GetInt("group");//グループ

        public int      nMapType            = GetInt("pic");//マップ背景写真

        public string   pName               = GetString("name");//ナイトメア名称

        public CostType cCostType           = (CostType)GetByte("cost_type");//失うアイテムのタイプ

        public int      nCostNum            = GetInt("cost_num");//失うアイテムの数量

        public int      nCostTime           = GetInt("cost_time");//消費時間

        public int      nLv                 = GetInt("lv");//ナイトメアレベル

        public int      nEventProb          = GetInt("event_prob");//イベント出現率

        /// <summary>
        /// Holds a range in the form "min-max", which GetExp splits and parses.
        /// </summary>
        public string   pExp                = GetString("exp");//産出経験値

        public int      nItemProb           = GetInt("item_prob");//アイテム産出率

        public uint     uItemID             = GetUInt("item_id");//産出アイテムＩＤ


        /// <summary>
        /// Every instance, as it is constructed, adds itself to AdvantureGroupList under its
        /// nGroup, appending to an existing list or starting a new one. Within a group, entries
        /// therefore keep their construction order, and the lookups below depend on that order.
        /// </summary>
        public _ADVANTRUE_()
        {

            // Nothing shown here removes entries, so each construction adds one more entry to its
            // group's list.
            if (AdvantureGroupList.ContainsKey(nGroup))
            {
                AdvantureGroupList[nGroup].Add(this);
            }
            else
            {
                //新規作成
                List<_ADVANTRUE_> advantureDatas = new List<_ADVANTRUE_>();
                advantureDatas.Add(this);
                AdvantureGroupList.Add(nGroup, advantureDatas);
            }
        }

        //レベルより、Group内のID帯の情報を取得する
        public static List<_ADVANTRUE_> GetAdvantureDatas(int nGroupID, int nLv)
        {
            // An unknown group gives null instead of throwing.
            if (!AdvantureGroupList.ContainsKey(nGroupID))
            {
                return null;
            }

            List<_ADVANTRUE_> datas = AdvantureGroupList[nGroupID];
            // The highest level in the group. The requested level is capped at this value so that
            // at least one entry can satisfy the test below.
            int tempMaxLv = 0;

            if (datas != null)
            {
                foreach (_ADVANTRUE_ d in datas)
                {
                    if (d.nLv > tempMaxLv)
                    {
                        tempMaxLv = d.nLv;
                    }
                }
            }

            //越えちゃいそう時は制限する
            nLv = nLv > tempMaxLv ? tempMaxLv : nLv;

            // Walks the group in list order and stops at the first entry whose level is at least
            // the capped request. It then returns every entry at exactly that level. For example,
            // with levels [10, 10, 20, 20, 30], a request of 15 returns both level-20 entries, and
            // a request of 99 is capped to 30 and returns the level-30 entry.
            foreach (_ADVANTRUE_ d in AdvantureGroupList[nGroupID])
            {
                _ADVANTRUE_ AdvantureData = d;

                //検定用のArrayが大きい時は次の情報に移動
                if (nLv > AdvantureData.nLv)
                {
                    continue;
                }

                return AdvantureGroupList[nGroupID].FindAll(
                delegate(_ADVANTRUE_ x) { return (x.nLv == AdvantureData.nLv); }
                );
            }

            // Fallback when no entry qualifies: returns the whole list of the group with the
            // highest key, whatever group was asked for.
            return AdvantureGroupList.Values[AdvantureGroupList.Values.Count - 1];
        }

        //レベルより、LV数値が近い情報を取得する
        public static _ADVANTRUE_ GetAdvantureData(int nGroupID, int nLv)
        {
            // Same capping and scan as GetAdvantureDatas, but it returns only one entry.
            if (!AdvantureGroupList.ContainsKey(nGroupID))
            {
                return null;
            }

            List<_ADVANTRUE_> datas = AdvantureGroupList[nGroupID];
            int tempMaxLv = 0;

            if (datas != null)
            {
                foreach (_ADVANTRUE_ d in datas)
                {
                    if (d.nLv > tempMaxLv)
                    {
                        tempMaxLv = d.nLv;
                    }
                }
            }

            //越えちゃいそう時は制限する
            nLv = nLv > tempMaxLv ? tempMaxLv : nLv;

            foreach (_ADVANTRUE_ d in AdvantureGroupList[nGroupID])
            {
                //検定用のArrayが大きい時は次の情報に移動
                if (nLv > d.nLv)
                {
                    continue;
                }

                // The first entry in list order whose level is at least the capped request. With
                // levels [10, 20, 30] and a request of 15, this is the level-20 entry.
                return d;
            }

            // Fallback: the first entry of the group with the highest key.
            return AdvantureGroupList.Values[AdvantureGroupList.Values.Count - 1][0];
        }

        /// <summary>
        /// レベルから確率によって、ランダムでアドベンチャーIDを取得する
        /// </summary>
        /// <param name="nGroupID"></param>
        /// <param name="nLv"></param>
        /// <returns></returns>
        public static _ADVANTRUE_ GetRandomAdvantureData(int nGroupID, int nLv)
        {
            // Unlike the two methods above, this one does not check that the group exists. The
            // indexer throws KeyNotFoundException for an unknown group, and Max throws on an empty
            // list.
            List<_ADVANTRUE_> advLv = new List<_ADVANTRUE_>();
            int tempMaxLv = AdvantureGroupList[nGroupID].Max(r => r.nLv);

            //越えちゃいそう時は制限する
            nLv = nLv > tempMaxLv ? tempMaxLv : nLv;
            // tempLv holds the first qualifying level. Collection stops at the first later entry
            // whose level differs, so only one consecutive run at the same level is weighted.
            int tempLv = 0;
            int numberTotal = 0;
            foreach (_ADVANTRUE_ d in AdvantureGroupList[nGroupID])
            {
                //検定用のArrayが大きい時は次の情報に移動
                if (nLv > d.nLv)
                {
                    continue;
                }

                if (tempLv == 0)
                {
                    tempLv = d.nLv;
                }
                else if (tempLv != d.nLv)
                {
                    break;
                }
                numberTotal += d.nEventProb;
                advLv.Add(d);
            }

            // Weighted pick by nEventProb: the loop below returns the first entry whose running
            // weight total reaches ran. For example, with weights 30 and 70 (total 100), a ran of
            // 45 passes 30 and stops at 100, which picks the second entry.
            int ran = Utility.GetRandomInt(1, numberTotal);
            int ranTemp = 0;
            
            foreach (_ADVANTRUE_ d in advLv)
            {
                ranTemp += d.nEventProb;
                if (ranTemp >= ran)
                {
                    return d;
                }
            }
            // Reached only when the running total never meets ran. It returns the last collected
            // entry.
            return advLv[advLv.Count - 1];
        }

        /// <summary>
        /// Returns a random experience value between the two bounds in pExp.
        /// </summary>
        public long GetExp()
        {
            // The value must hold exactly a "min-max" pair of integers, such as "100-200". Without
            // a '-', indexing exps[1] throws, and non-numeric parts make int.Parse throw.
            string[] exps = pExp.Split('-');
            return Utility.GetRandomInt(int.Parse(exps[0]), int.Parse(exps[1]));            
        }
    };
}
#endregion
#region EXP
namespace TELRELIN.GameData
{
	/// <summary>
	/// 経験値
	/// </summary>
    public class _EXPDATA_ : _GAMEDATA_<_EXPDATA_>
    {
        /// <summary>
        /// Each global points at one column of the experience table. Load assigns them after the
        /// arrays have been built.
        /// </summary>
        public static _EXPDATA_ g_PlayerExp         = null;
        public static _EXPDATA_ g_HeroExp           = null;
        public static _EXPDATA_ g_PartyCostPoint    = null;
        public static _EXPDATA_ g_TechPoint         = null;
        public static _EXPDATA_ g_GuildExp          = null;
        //--VIP----------------------------------------
        public static _EXPDATA_ g_VIPNeedPoint      = null;
        public static _EXPDATA_ g_VIPAPPlus         = null;
        public static _EXPDATA_ g_VIPItemSoltPlus   = null;
        public static _EXPDATA_ g_VIPHeroSoltPlus   = null;
        public static _EXPDATA_ g_VIPMoneyTreePlus  = null;
        public static _EXPDATA_ g_VIPCostPlus       = null;
        public static _EXPDATA_ g_VIPRevivalPlus    = null;
        public static _EXPDATA_ g_VIPPVPPlus        = null;
        public static _EXPDATA_ g_VIPPvPBattleCanBuyPlus = null;
        public static _EXPDATA_ g_VIPPvEResetCountPlus = null;
        public static _EXPDATA_ g_VIPInteractivePlus = null;
        public static _EXPDATA_ g_VIPGuildBattlePlus = null;
        public static _EXPDATA_ g_VIPPeachTreeExp   = null;

        /// <summary>
        /// Threshold per level, indexed by level. After Load, its length is the highest level found
        /// plus 2, and the extra last slot repeats the final threshold.
        /// </summary>
        private long[] qExp = null;

		//----------------------------------------------------------------
		// テーブル読込
		//----------------------------------------------------------------
		public static void Load( List<System.Collections.Hashtable> Data_list ) 
		{
	        // Builds one instance per "expN" column instead of one per row. Each table row
	        // supplies the thresholds of a single level across all columns.
	        if (Data_list == null) return;

	        if ( m_datas != null )
	        {
                m_datas.Clear();
	        }

	        // The column count is taken from the first row's key count minus one, which assumes
	        // that row holds "level" plus one key for every exp column. The instances are keyed 0
	        // to count-1.
	        m_datas = new SortedList<uint, _EXPDATA_>( Data_list[0].Count - 1);


	        int[] datasmax_level = new int[Data_list[0].Count - 1];

	        for ( uint i = 0; i < datasmax_level.Length; i++)
	        {
		        _EXPDATA_ temp = new _EXPDATA_ ();
                // Scratch array of 300 slots, so any level in the table must be below 300 or the
                // write below throws.
                temp.qExp = new long[300];

		        m_datas.Add( i, temp );
		        datasmax_level[i] = 0;
	        }

	        foreach ( System.Collections.Hashtable Data in Data_list ) 
	        {
		        // Rows without a "level" key are ignored.
		        if ( !Data.Contains( "level" ) ) continue;

		        int i_level = (int)Convert.ToInt32(Data["level"]);
		
		        foreach( string str in Data.Keys ) 
		        {
			        if(!str.StartsWith("exp" ) ) continue;
					// The number after "exp" chooses the instance. For example, "exp3" writes into
					// m_datas[3]. That suffix must parse and must be an existing key.
					uint key = (uint)Convert.ToUInt32(str.Substring(3));

					m_datas[key].qExp[i_level] = Convert.ToInt64( Data[ str ] );
					
					// Tracks the highest level each column received, and Resize later uses it to
					// trim that column's array.
					if ( datasmax_level[ key ] < i_level )
						datasmax_level[ key ] = i_level;
		        }//foreach

	        }//foreach

	        foreach( KeyValuePair<uint, _EXPDATA_ > kv in m_datas ) 
	        {
		        // Trims each array to the highest level plus 2. For example, a column filled for
		        // levels 1 to 50 gets length 52, and slot 51 copies slot 50, so GetMaxLevel
		        // returns 50.
		        Array.Resize(ref kv.Value.qExp, datasmax_level[ kv.Key ] + 2 );
				kv.Value.qExp[ kv.Value.qExp.Length - 1] = kv.Value.qExp[ kv.Value.qExp.Length-2 ];
	        }

	        // These fixed indices 0 to 17 require at least 18 exp columns. Otherwise the
	        // SortedList indexer throws KeyNotFoundException.
	        g_PlayerExp         = m_datas[0];
	        g_HeroExp           = m_datas[1];
	        g_PartyCostPoint    = m_datas[2];
	        g_TechPoint         = m_datas[3];
	        g_GuildExp          = m_datas[4];

            g_VIPNeedPoint      = m_datas[5];
            g_VIPAPPlus         = m_datas[6];
            g_VIPItemSoltPlus   = m_datas[7];
            g_VIPHeroSoltPlus   = m_datas[8];
            g_VIPMoneyTreePlus  = m_datas[9];
            g_VIPCostPlus       = m_datas[10];
            g_VIPRevivalPlus    = m_datas[11];
            g_VIPPVPPlus        = m_datas[12];
            g_VIPPvPBattleCanBuyPlus = m_datas[13];
            g_VIPPvEResetCountPlus = m_datas[14];
            g_VIPInteractivePlus = m_datas[15];
            g_VIPGuildBattlePlus = m_datas[16];
            g_VIPPeachTreeExp = m_datas[17];

        }
		//----------------------------------------------------------------
		/// <summary>経験レベル　探索</summary>
		/// <param name="Index">経験値</param>
		/// <returns>経験レベル</returns>
		//----------------------------------------------------------------
		public int FindLevel( long exp ) 
		{
            // The binary search requires qExp to be in ascending order. A negative result is the
            // bitwise complement of the insertion point.
            int index = Array.BinarySearch(qExp, exp);
            // An insertion point at or past the padded last slot means the experience exceeds the
            // maximum threshold, so the result is capped at the maximum level. For example, with
            // length 5 (max level 3) and exp 500 above every threshold, the insertion point is 5
            // and the result is 3.
            if ( ~index >= qExp.Length -1)
            {
                return qExp.Length - 2;
            }

            // An exact match on a threshold returns that level.
            if (index > 0)
            {
                return index;
            }

            // An exact match at slot 0 is reported as level 1, so the result is never level 0.
            if (index == 0)
            {
                return 1;
            }

            // Otherwise the result is the level just below the insertion point, which is the
            // highest level whose threshold is below exp. For example, with qExp[2] = 100 and
            // qExp[3] = 300, exp 150 gets insertion point 3 and returns level 2.
            return ~index - 1;
		}
		//----------------------------------------------------------------
		// 経験レベル
		//----------------------------------------------------------------
        public long GetExp( int level )
        {
            // Levels above the maximum are capped. Levels below zero are not checked, and a
            // negative index throws.
            if (level > GetMaxLevel())
            {
                level = GetMaxLevel();
            }
            return qExp[level];
        }
		//----------------------------------------------------------------
		/// <summary>最大レベル取得</summary>
		/// <returns></returns>
		//----------------------------------------------------------------
        public int  GetMaxLevel()
        {
            // Minus 2, because the arrays carry one padding slot past the highest level as well as
            // slot 0.
            return qExp.Length - 2;
        }
		//----------------------------------------------------------------
		/// <summary>最大ＥＸＰ取得</summary>
		/// <returns></returns>
		//----------------------------------------------------------------
        public long GetMaxExp()
        {
            // GetExp caps any level above the maximum, so asking for the maximum plus one returns
            // the threshold of the maximum level itself.
            return GetExp((byte)(GetMaxLevel() + 1));
        }

	};
}
#endregion EXP
#region EventBook
namespace TELRELIN.GameData
{
    /// <summary>
    /// イベントブックマスタ
    /// </summary>
    public class _EVENTBOOKDATA_ : _GAMEDATA_<_EVENTBOOKDATA_>
    {
        //セットタイプ
        public enum SET_TYPE{
            /// <summary>
            /// Cast from the byte in the "type" column, so values other than these three are kept
            /// as they are.
            /// </summary>
            HERO = 0,
            EQUIP = 1,
            NOT_SHOW = 2,
        }

        //--------------------------------------
        //					変　数
        //--------------------------------------
        public string   pTitle      = GetString("title");
        public string   pComment    = GetString("comment");
        public SET_TYPE cSetType    = (SET_TYPE)GetByte("type");
        public uint     uItem       = GetUInt("item");
		/// <summary>
		/// Reads the "id" columns into a list through the base helper, using a count argument of 8.
		/// </summary>
		public List<uint> uIDs		= GetUIntToList("id", 8);
        
        //--------------------------------------
        //					論　理
        //--------------------------------------
        public _EVENTBOOKDATA_()
        { }
    }
}
#endregion
#region String
namespace TELRELIN.GameData
{
    /// <summary>
    /// 汎用テキスト
    /// </summary>
    public class _STRINGDATA_ : _GAMEDATA_<_STRINGDATA_>
    {
        /// <summary>
        /// ゲームテキストタイプ
        /// </summary>
        public enum UNIT : byte
        {
            /// <summary>
            /// Unit kinds for display. GetUnitString maps each one to a fixed key in this table.
            /// </summary>
            PAY_POINT   = 1,
            FREE_POINT  = 2,
            MONEY       = 3,

            LINK        = 4,
            CHARM       = 5,

            PVP_POINT   = 6,
            PVE_POINT   = 7,
            ACHIEVEMENT = 8,

            RECYCLING_POINT = 9,

            CASINO_COIN = 10,
        };

        //--------------------------------------
        //					変　数
        //--------------------------------------
        public  string      pString = GetString("text");//言葉

        //--------------------------------------
        //					論　理
        //--------------------------------------
        public _STRINGDATA_()
        {

        }

        //単位の文字列を返す
        public static string GetUnitString(UNIT unitType)
        {
            // Each unit maps to a fixed string key. MONEY uses the same key 101 that _ACHIEVEMENT_
            // appends after a money amount.
            switch (unitType)
            {
                case UNIT.PAY_POINT:
                    return GetString(190);
                case UNIT.FREE_POINT:
                    return GetString(136);
                case UNIT.MONEY:
                    return GetString(101);
                case UNIT.LINK:
                    return GetString(103);
                case UNIT.CHARM:
                    return GetString(3602);
                case UNIT.PVP_POINT:
                    return GetString(191);
                case UNIT.PVE_POINT:
                    return GetString(192);
                case UNIT.ACHIEVEMENT:
                    return GetString(104);
                case UNIT.RECYCLING_POINT:
                    return GetString(194);
                case UNIT.CASINO_COIN:
                    return GetString(195);
            }

            // A unit with no case here gives an empty string.
            return string.Empty;
        }

        //ストリングテーブルを確認します
        public static string GetString(uint k)
        {
            // Lookup by string id. A missing row gives an empty string instead of null, so callers
            // can concatenate the result directly.
            _STRINGDATA_ pData = GetData(k);

            if (pData != null)
            {
                return pData.pString;
            }

            return string.Empty;
        }
    };
}
#endregion
