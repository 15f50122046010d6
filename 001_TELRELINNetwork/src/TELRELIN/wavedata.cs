/*
 * Holds per-wave battle settings and builds a static index from each map id to its wave ids. This
 * mirrors the area index in _MAPDATA_ one level down, since a wave id divided by 100 gives its map
 * id. After waves, maps and items are loaded, Fill_MAPDATA_ and Fill_ITEMDATA_ cross-link each
 * wave's special item into the map's drop list and the item's map list. In battle, a wave decides
 * whether a bubble drops and, from its configured weights, which kind. CopyWaveData and
 * TurnWaveData give a separate instance built from a loaded wave or a challenge wave. The file
 * also defines in-app purchase rows keyed by sku, plus side-story and fake PvP row types.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;

///副本戰鬥關卡
namespace TELRELIN
{
    namespace GameData
    {
		/// <summary>
		/// Field initializers read column values through the base getters whenever an instance is
		/// constructed, including the new instances CopyWaveData and TurnWaveData make before
		/// overwriting their fields.
		/// </summary>
		public class _WAVEDATA_ : _GAMEDATA_<_WAVEDATA_>
		{
            #region 當前有開啟系列資料
            private static SortedList<uint, MapData> WaveList = new SortedList<uint, MapData>();			//Key : Map ID ,Element : 該Map 包含的Wave ID
            #endregion

            public enum ISBoss : byte
            {
                No,
                Yes,
            }

            public enum Animation : byte
            {
                No,
                Yes,
            }

			public int nHeroLv			= GetInt("hero_lv");														//英雄要等級
			public float fItemProb		= GetFloat("item_prob");													//沒意義
			/// <summary>
			/// A nonzero item id is what Fill_MAPDATA_ and Fill_ITEMDATA_ link between this wave's
			/// map and the item; zero means no link is made.
			/// </summary>
			public uint uItemID			= GetUInt("item_id");														//關卡會掉和特殊道具
			#region 主英雄設定
			public uint uMainHero1		= GetUInt("mhero_1");														//主英雄卡片ID 沒有的時候 GUID 有C 開頭
			public uint uMainHero2		= GetUInt("mhero_2");														
			public uint uMainHero3		= GetUInt("mhero_3");
			public uint uMainHero4		= GetUInt("mhero_4");
			#endregion
			#region 援護者設定
			public uint uSubHero1		= GetUInt("shero_1");
			public uint uSubHero2		= GetUInt("shero_2");
			#endregion
			public uint uAddBoss		= GetUInt("add_boss");														//BOSS出現要加入的怪物
			public int nMonsterHpBuff	= GetInt("monster_hpbuff");													//怪物血量強化
			public int nBerserkRound	= GetInt("berserk_round", 0);												//狂暴回合
			public int nBubbleProb		= GetInt("bubble_prob", 15);												//泡泡出現機率
			/// <summary>
			/// The ten R through Bomb2 weights are passed to DropBubbleType in a fixed order, and
			/// the index that comes back maps to a bubble type by that position.
			/// </summary>
			public int nBubbleR			= GetInt("R",1);															//紅色掉落率
			public int nBubbleR2		= GetInt("R2",0);															//紅色掉落率
			public int nBubbleG			= GetInt("G",1);															//綠色掉落率
			public int nBubbleG2		= GetInt("G2",0);															//綠色掉落率
			public int nBubbleB			= GetInt("B",1);															//藍色掉落率
			public int nBubbleB2		= GetInt("B2",0);															//藍色掉落率
			public int nBubbleHeal		= GetInt("Bubble_Heal",0);													//紅花掉落率
			public int nBubbleHeal2		= GetInt("Bubble_Heal2",0);													//紅花掉落率
			public int nBubbleBomb		= GetInt("Bubble_Bomb",0);													//黑砲掉落率
			public int nBubbleBomb2		= GetInt("Bubble_Bomb2",0);													//黑砲掉落率
			public int nIsBoss		    = GetInt("BossFight_Boss");													// BOSS通知佈線判斷
			public int nAnimation		= GetInt("animation");															// 普通法術是否出英雄配音
    
			#region interface
			/// <summary>
			/// A null list leaves the existing index untouched. Unlike _MAPDATA_.Load there is no
			/// open filter, so every keyed wave is filed under id / 100; for example, wave 1020301
			/// joins map 10203.
			/// </summary>
			public static void Load(List<Hashtable> Data_list)
			{
				if(null == Data_list) return;
				WaveList.Clear();
				_GAMEDATA_<uint, _WAVEDATA_>.Load(Data_list,GetKey);
				//Wave 資料 Key 有兩層組成 (Map ID)+(Wave ID)
				MapData pAreaData;
                foreach (_WAVEDATA_ pWaveData in _GAMEDATA_<uint, _WAVEDATA_>.GetDataList())
                {
                    if (WaveList.ContainsKey(pWaveData.id / 100)) //已存在區域
                        WaveList[pWaveData.id / 100].SubList.Add(pWaveData.id);
                    else
                    {
                        pAreaData = new MapData();
                        pAreaData.uID = pWaveData.id / 100;
                        pAreaData.SubList.Add(pWaveData.id);
                        WaveList.Add(pAreaData.uID, pAreaData);
                    }
                }
            }

			//要填地圖填掉寶物
			public static void Fill_MAPDATA_()
			{
                _MAPDATA_ cMapData;
                foreach (_WAVEDATA_ pWaveData in _GAMEDATA_<uint, _WAVEDATA_>.GetDataList())
                {
                    if (pWaveData.uItemID > 0)
                    {
						cMapData = _MAPDATA_.GetData(pWaveData.id/100);
						if(null != cMapData && !cMapData.cDropItem.Exists(x => x == pWaveData.uItemID)) 
							cMapData.cDropItem.Add(pWaveData.uItemID);
                    }
                }
			}
			//要填地圖填掉寶物
			public static void Fill_ITEMDATA_()
			{
				uint aMapXID;
				_ITEMDATA_ cItem;
                foreach (_WAVEDATA_ pWaveData in _GAMEDATA_<uint, _WAVEDATA_>.GetDataList())
                {
                    if (pWaveData.uItemID > 0)
                    {
						aMapXID = pWaveData.id/100;
                        cItem = _ITEMDATA_.GetData(pWaveData.uItemID);
						if(null != cItem && !cItem.cDropMap.Exists(x => x == aMapXID)) 
							cItem.cDropMap.Add(aMapXID);
                    }
                }
			}
			
            // 取得Map 的Wave 清單
            public static uint[] GetMapWaves(uint uMapID)
            {
                if (ContainsMap(uMapID))
                    return WaveList[uMapID].SubList.ToArray();
                return new uint[0];
            }
            // 當前已開啟的Mapid
            public static bool ContainsMap(uint uMapID)
            {
                return WaveList.ContainsKey(uMapID);
            }
            // 當前開啟最小的Mapid
			public static uint uMinMapID()
			{
                return WaveList.Keys.Min();
			}
            // 當前開啟最大的Mapid
			public static uint uMaxMapID()
            {
                return WaveList.Keys.Max();
            }
			//決定那一顆會掉寶藍色 青色
			public bool DropBubble(System.Random seed)
			{
				float prob = (float)nBubbleProb / 100.0f;
				if( prob >= Utility.GetRandomFloat(seed, 0, 1) )
				{
					return true;
				}
				return false;
			}
			/// <summary>
			/// The returned index selects a type by its position in the weight array, so the array
			/// order and the case labels must change together; any index outside 0 to 9 gives NONE.
			/// </summary>
			public CBubble.BubbleType DropBubbleType(System.Random seed)
			{
				switch( Utility.CumulativeDistribution(seed, 
										new int[] { nBubbleR, nBubbleG, nBubbleB, nBubbleHeal, nBubbleBomb, 
													nBubbleR2, nBubbleG2, nBubbleB2, nBubbleHeal2, nBubbleBomb2 }) )
				{
				case 0:
					return CBubble.BubbleType.RED;
				case 1:
					return CBubble.BubbleType.GREEN;
				case 2:
					return CBubble.BubbleType.BLUE;
				case 3:
					return CBubble.BubbleType.HEAL;
				case 4:
					return CBubble.BubbleType.BOMB;
				case 5:
					return CBubble.BubbleType.RED2;
				case 6:
					return CBubble.BubbleType.GREEN2;
				case 7:
					return CBubble.BubbleType.BLUE2;
				case 8:
					return CBubble.BubbleType.HEAL2;
				case 9:
					return CBubble.BubbleType.BOMB2;
				}
				return CBubble.BubbleType.NONE;
			}
			#endregion
			/// <summary>
			/// Same key rule as the map table: the id column supplies the key, and 0 reports
			/// failure.
			/// </summary>
			static bool GetKey(out uint key)
            {
                if ((key = GetUInt("id")) == 0)
                    return false;
                return true;
            }
			/// <summary>
			/// Copies the wave data. <-- 複製副本戰鬥關卡資料
			/// </summary>
			/// <returns>The wave data.</returns>
			/// <param name="ID">Map ID<--無用資料</param>
			public static _WAVEDATA_ CopyWaveData(uint ID)
			{
				_WAVEDATA_ data = new _WAVEDATA_();
				_WAVEDATA_ CopyWaveData = GetData(ID);			
				if( CopyWaveData != null)
				{
					data.id = CopyWaveData.id;
					data.nHeroLv = CopyWaveData.nHeroLv;
					data.fItemProb = CopyWaveData.fItemProb;
					data.uItemID = CopyWaveData.uItemID;
					data.uMainHero1 = CopyWaveData.uMainHero1;
					data.uMainHero2 = CopyWaveData.uMainHero2;
					data.uMainHero3 = CopyWaveData.uMainHero3;
					data.uMainHero4 = CopyWaveData.uMainHero4;
					data.uSubHero1 = CopyWaveData.uSubHero1;
					data.uSubHero2 = CopyWaveData.uSubHero2;
					data.uAddBoss = CopyWaveData.uAddBoss;
					data.nMonsterHpBuff = CopyWaveData.nMonsterHpBuff;
					data.nBerserkRound = CopyWaveData.nBerserkRound;
					data.nBubbleProb = CopyWaveData.nBubbleProb;
					data.nBubbleR = CopyWaveData.nBubbleR;
					data.nBubbleR2 = CopyWaveData.nBubbleR2;
					data.nBubbleG = CopyWaveData.nBubbleG;
					data.nBubbleG2 = CopyWaveData.nBubbleG2;
					data.nBubbleB = CopyWaveData.nBubbleB;
					data.nBubbleB2 = CopyWaveData.nBubbleB2;
					data.nBubbleHeal = CopyWaveData.nBubbleHeal;
					data.nBubbleHeal2 = CopyWaveData.nBubbleHeal2;
					data.nBubbleBomb = CopyWaveData.nBubbleBomb;
					data.nBubbleBomb2 = CopyWaveData.nBubbleBomb2;
                    data.nIsBoss = CopyWaveData.nIsBoss;
					data.nAnimation = CopyWaveData.nAnimation;
					return data;
				}
				return null;
			}
			/// <summary>
			/// Turns the wave data. <-- 副本fight用資料 複製 轉換成 副本戰鬥關卡資料
			/// </summary>
			/// <returns>The wave data.</returns>
			/// <param name="challengewave">Challengewave.</param>
			public static _WAVEDATA_ TurnWaveData(_CHALLENGEWAVEDATA_ challengewave)
			{	
				_WAVEDATA_ data = new _WAVEDATA_();
				if( challengewave != null)
				{
					data.id = challengewave.id;
					data.nHeroLv = challengewave.nHeroLv;
					data.fItemProb = challengewave.fItemProb;
					data.uItemID = challengewave.uItemID;
					data.uMainHero1 = challengewave.uMainHero1;
					data.uMainHero2 = challengewave.uMainHero2;
					data.uMainHero3 = challengewave.uMainHero3;
					data.uMainHero4 = challengewave.uMainHero4;
					data.uSubHero1 = challengewave.uSubHero1;
					data.uSubHero2 = challengewave.uSubHero2;
					data.uAddBoss = challengewave.uAddBoss;
					data.nMonsterHpBuff = challengewave.nMonsterHpBuff;
					data.nBerserkRound = challengewave.nBerserkRound;
					data.nBubbleProb = challengewave.nBubbleProb;
					data.nBubbleR = challengewave.nBubbleR;
					data.nBubbleR2 = challengewave.nBubbleR2;
					data.nBubbleG = challengewave.nBubbleG;
					data.nBubbleG2 = challengewave.nBubbleG2;
					data.nBubbleB = challengewave.nBubbleB;
					data.nBubbleB2 = challengewave.nBubbleB2;
					data.nBubbleHeal = challengewave.nBubbleHeal;
					data.nBubbleHeal2 = challengewave.nBubbleHeal2;
					data.nBubbleBomb = challengewave.nBubbleBomb;
					data.nBubbleBomb2 = challengewave.nBubbleBomb2;
                    data.nIsBoss = challengewave.nIsBoss;
					data.nAnimation = challengewave.nAnimation;
					return data;
				}
				return null;
			}

		}
///內購設定
	public class _IAB_:_GAMEDATA_<string,_IAB_>
	{
		public enum 	SALE_MODE {
			NULL		= 0,
			EVERYDAY	= 1,		// 每天限次數
			ONLY_ONE	= 2,		// 每輩子限次數
		}
		public enum		Type{					//圖標類型
			GooglePlay	= 1,
			MyCard		= 2,
			AppStore	= 3,
		}
		public string pSku			= GetString("sku");						//內購珠寶編號
		public int nNumber			= GetInt("number");						//視窗數量
		/// <summary>
		/// The raw byte is cast without a range check, so a value outside 0 to 2 becomes an unnamed
		/// SALE_MODE value.
		/// </summary>
		public SALE_MODE saleMode	= (SALE_MODE)GetByte("sale_mode");		//折扣模式 無/每天/永久
		public Type type			= (Type)GetByte("type");				//內購類型
		/// <summary>
		/// Any nonzero print value shows the entry; only 0 hides it.
		/// </summary>
		public bool bPrint			= GetInt("print") == 0 ? false : true;	//是否顯示// 1.顯示 0.隱藏
		public string pName			= GetString("name");					//野球拳冒險套組
		public int nPrice			= GetInt("price");						//100 元
		public int nPoint			= GetInt("point");						//2000
		public int nFreePoint		= GetInt("free_point");
		public int nFirstAccCharge	= GetInt("first_acccharge");			//紅利礦石
		public string pRemark		= GetString("remark");					//受到數量限追繳
# region inetrface
		/// <summary>
		/// A null list is ignored and earlier data is kept; unlike the map and wave tables, no
		/// secondary index is built.
		/// </summary>
		public static void Load(List<Hashtable> Data_list)
		{
			if(null == Data_list) return;
			_GAMEDATA_<string,_IAB_>.Load(Data_list,GetKey);
		}
		
		#endregion
		/// <summary>
		/// A row whose sku reads as the empty string gives no key.
		/// </summary>
		static bool GetKey(out string key)
		{
			if ((key = GetString("sku")) == string.Empty)
				return false;
			return true;
		}
	}
    #region 番外篇
    /// <summary>
    /// A plain row type with no Load or index here; cType holds the raw byte to compare against
    /// Type.
    /// </summary>
    public class _VIENTIANEBOOK_ : _GAMEDATA_<_VIENTIANEBOOK_>
    {
        public enum Type : byte
        { 
            MAIN = 0,
            SUB1 = 1,
            SUB2 = 2,    //增加第三種番外篇
            MAIN2 = 3,
        }

        public byte cType = GetByte("type");
        public uint uPreCondition = GetUInt("precondition");
        public string sBigTitle = GetString("bigtitle");
        public string sLittleTitle = GetString("littletitle");
        /// <summary>
        /// Each array is read from its column name through GetUIntToArray with a count of 20.
        /// </summary>
        public uint[] uTalkIDs = GetUIntToArray("talkid", 20);
        public uint[] uPicIDs = GetUIntToArray("picid", 20);
        public uint[] uConditions = GetUIntToArray("condition", 20);
    }
	/// <summary>
	/// 伙伴戰競技場 戰鬥 都讀FakePVPData.csv
	/// </summary>
	public class _FACKPVPDATA_ : _GAMEDATA_<_FACKPVPDATA_>
	{
		/// <summary>
		/// Four hero ids share the single level from herolv and one display name from playername.
		/// </summary>
		public uint[] uHeroIDs	= GetUIntToArray("heroid", 4);
		public int uHeroLv		= GetInt("herolv");
		public string sNameString = GetString("playername");
	}
	#endregion
    }
}
