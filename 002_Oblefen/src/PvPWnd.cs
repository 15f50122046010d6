/*
 * Runs the PvP screen: the player's rank, points and remaining battles, up to three opponent teams
 * taken from the server's defender list, the player's own defender heroes on the map, the battle
 * review list and the PvP shop. Start wires buttons through SetBtn, which either open other
 * windows or post packets, while public methods such as SetDefenders, ShowBattleReveiw, OnGetBonus
 * and GetRewardRefresh update the view. SetDefenders fills m_NowDefenders, which the face and
 * start buttons then index by slot position. The player's own PvP state is read from and written
 * to GData.PlayerParams.m_MyPvPBattleData.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using System.Collections.Generic;
using Oblefen.Tasks;
using System;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public  class PvPWnd : GeneralWnd<PvPWnd>
{
   // 戦闘開始ボタンのエリア
   public GameObject m_PvPBtnArea;

    // イベント
    public GameObject m_PvPEditBtn;
    public GameObject m_RuleBtn;
    public GameObject m_RankingBoardBtn;
    public GameObject m_GetBonusBtn;
    public GameObject m_BattleReveiwBtn;
    public GameObject m_MyPvPRank;
    public UILabel m_MyPvPRankLabel;

    public GameObject m_PvPEventBuffObj;
    public UILabel m_ChangeBuffTimeLabel;

    // 守備エリア
    public GameObject m_HeroArea;
    public GameObject m_PvPDefenderArea;
    /// <summary>
    /// Three opponent slots; index i in these arrays matches index i of m_NowDefenders.
    /// </summary>
    public GameObject[] m_PvPDefendersObj = new GameObject[3];
    public UILabel[] m_DefendersNameLabel = new UILabel[3];
    public UILabel[] m_DefenderRankLabel = new UILabel[3];
    public UILabel[] m_AdviceLvLabel = new UILabel[3];
    public GameObject[] m_BattleStart = new GameObject[3];
    public UISprite[] m_HeroObjCase = new UISprite[3];
    public UISprite[] m_HeroObjFace = new UISprite[3];

    // 敵チーム表示系統
    public GameObject m_ShowDefenderTeam; 
    /// <summary>
    /// Four formation positions of the enemy team popup, indexed by the position derived from each
    /// hero's defender flag.
    /// </summary>
    public GameObject[] m_DefenderTeamHerobj = new GameObject[4];
    public GameObject m_BlackBtn;
    public UISprite[] m_ShowDefenderHeroFace = new UISprite[4];
    public UILabel[] m_ShowDefenderLvLabel = new UILabel[4];
    public UISprite[] m_ShowDefenderRankSprite = new UISprite[4];


    public UILabel m_PvPBonusPointLabel;
    public UILabel m_SurplusCountLabel;
    public GameObject m_ChangeDefenderBtn;
    public GameObject m_GetRewardBtn;
    
    // 編成エリア
    public GameObject m_PvPAtkEditBtn;

    // 戦闘レビューのエリア
    public GameObject m_PvPReviewArea;
    public UIGrid m_PvPReviewGrid;

    // ショップエリア
    public PvPShopWnd m_PvPShopWnd;
    public GameObject m_PvPShopArea;

    // 守備チーム
    public PVP_BATTLE_DATA[] m_NowDefenders = new PVP_BATTLE_DATA[0];

    /// <summary>
    /// Used only to draw three distinct opponents when the server sends three or more.
    /// </summary>
    private System.Random m_Random = new System.Random();
    private byte m_cPosNum;
    /// <summary>
    /// Price of special product 9202, captured in BattleStart so ConfirmToBuyCount can compare it
    /// with the player's points after the dialog closes.
    /// </summary>
    private int m_BuyCountPrice;
    /// <summary>
    /// Index into m_NowDefenders of the opponent chosen in BattleStart, set just before the attack
    /// party editor opens.
    /// </summary>
    public int m_DefenderTeam;
    /// <summary>
    /// Set by the refresh button so that the following SetDefenders run stops after redrawing
    /// opponents. That run clears the flag again.
    /// </summary>
    private bool m_TouchChangeDefender = false;
    /// <summary>
    /// When true at the end of a full SetDefenders run, the review area is opened; it is reset to
    /// false afterwards.
    /// </summary>
    public bool m_Review = false;

    /// <summary>
    /// Buff ids grouped by a byte key; OnBuffShow reads keys 0 through 6. Null until SetDefenders
    /// receives a map.
    /// </summary>
    private Dictionary<byte, List<uint>> m_PvPEventBuff = null;
    /// <summary>
    /// DateTime ticks of the buff change time; 0 means none. Kept when SetDefenders is called
    /// without a new value.
    /// </summary>
    private long m_ChangeBuffTime;
    
    public List<MapHeroObj> m_MapHeroObjList = new List<MapHeroObj>();
    private List<PvPReviewObj> m_PvPReviewObjList = new List<PvPReviewObj>();
    /// <summary>
    /// Last review list shown; the lTime of its first entry decides whether ShowBattleReveiw
    /// rebuilds the grid.
    /// </summary>
    private List<PVP_REVIEW_DATA> m_PvPReviewObjData = new List<PVP_REVIEW_DATA>();
    /// <summary>
    /// Particle objects spawned for the enemy team popup, destroyed on every ShowDefenderTeam call.
    /// </summary>
    private List<GameObject> m_HeroParticleObj = new List<GameObject>();

    //==========================================================================
    /// <summary>
    /// 起動
    /// </summary>
    void Start()
    {
        // Every area stays hidden until server data arrives through SetDefenders or another
        // response method.
        SetBtn();
        m_ShowDefenderTeam.SetActive(false);
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);
    }
    //==========================================================================
    /// <summary>
    /// ボタン
    /// </summary>
    private void SetBtn()
    {
        UIEventListener.Get(m_PvPEditBtn).onClick += OnPvPEdit;
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;
        UIEventListener.Get(m_RankingBoardBtn).onClick += OnRankingBoard;
        UIEventListener.Get(m_GetBonusBtn).onClick += MainScreen.self.GetPVPShopData;
        UIEventListener.Get(m_BattleReveiwBtn).onClick += OnBattleReview;
        UIEventListener.Get(m_BlackBtn).onClick += OnBlackBtn;
        UIEventListener.Get(m_ChangeDefenderBtn).onClick += OnChangeDefenderBtn;
        UIEventListener.Get(m_GetRewardBtn).onClick += OnGetRewardBtn;
        UIEventListener.Get(m_PvPEventBuffObj).onClick += OnBuffShow;
        
        // All face sprites share one handler, and so do all start buttons; each handler recovers
        // the slot with Array.IndexOf, so array order must match m_NowDefenders order.
        foreach (var item in m_HeroObjFace)
        {
            UIEventListener.Get(item.gameObject).onClick += OnShowDefenderTeam;
        }

        foreach (var item in m_BattleStart)
        {
            UIEventListener.Get(item).onClick += OnBattleStartTeam;
        }
    }
    //==========================================================================
    /// <summary>
    /// 編成ボタン
    /// </summary>
    private void OnPvPEdit(GameObject sender)
    {       
        // Four empty placeholders so that unfilled positions reach the editor as empty hero data
        // rather than null.
        var datas = new DB_HERO_DATA[4];
        datas[0] = new DB_HERO_DATA();
        datas[1] = new DB_HERO_DATA();
        datas[2] = new DB_HERO_DATA();
        datas[3] = new DB_HERO_DATA();

        foreach (var heroData in GData.PlayerParams.m_MyPvPBattleData.cHeroDatas)
        {
            // Flag-to-slot mapping here is DEFENDER_1→0, DEFENDER_2→2, DEFENDER_3→1, DEFENDER_4→3,
            // the same 1/2 swap OnPvPAtkEdit applies. A hero with none of these flags is skipped,
            // and a later hero with the same flag overwrites an earlier one.
            if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_1) != 0)
            {
                datas[0] = heroData;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_2) != 0)
            {
                datas[2] = heroData;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_3) != 0)
            {
                datas[1] = heroData;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_4) != 0)
            {
                datas[3] = heroData;
            }
        }
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -300), datas, AlertPartyWnd.EDIT_PARTY_TYPE.PVP_DEFENSER);
    }
    //==========================================================================
    /// <summary>
    /// ルールボタン
    /// </summary>
    private void OnRuleShow(GameObject sender)
    {
        // Rule popup; text 8232 is formatted with the player's historical best rank.
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0, 0, -850), _STRINGDATA_.GetString(8217), string.Format(_STRINGDATA_.GetString(8232),GData.PlayerParams.m_MyPvPBattleData.iHistoryRank), _STRINGDATA_.GetString(8218));
    }
    //==========================================================================
    /// <summary>
    /// 戦闘レビューボタン
    /// </summary>
    private void OnBattleReview(GameObject sender)
    {
        // Areas switch before the request is sent; the review list itself is built later by
        // ShowBattleReveiw. SetDefenders also calls this with a null sender.
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPReviewArea.SetActive(true);

        var packet = new C2M_GetPvPReview();
        NetworkTask.PostPacket(packet);
    }
    //==========================================================================
    /// <summary>
    /// 守備更新ボタン
    /// </summary>
    private void OnChangeDefenderBtn(GameObject sender)
    {
        // The flag must be set before the call, because SetDefenders reads and clears it. Passing
        // null keeps the current player data and redraws opponents from the already loaded
        // defender list, with no server request.
        m_TouchChangeDefender = true;
        SetDefenders(null);
    }
    //==========================================================================
    /// <summary>
    ///  報酬受け取りボタン
    /// </summary>
    private void OnGetRewardBtn(GameObject sender)
    {
        if (GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0)
        {
            string pvpReward = string.Empty;

            // Japan shows the raw reward value; other countries append "/10000", so a reward of
            // 350 reads "350/10000".
            if (GData.CheckCountry_JP())
            {
                pvpReward = GData.PlayerParams.m_MyPvPBattleData.iPvPReward.ToString();
            }
            else
            {
                pvpReward = GData.PlayerParams.m_MyPvPBattleData.iPvPReward + "/10000";
            }

            // Only the Yes choice runs ConfirmToGetReward, which sends the claim packet.
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
                               string.Format(_STRINGDATA_.GetString(8239), pvpReward), ConfirmToGetReward);
        }
        else
        {
            // A reward of zero or less shows a notice and sends nothing.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
                _STRINGDATA_.GetString(8240), null);
        }
    }
    //==========================================================================
    /// <summary>
    /// イベントバフ
    /// </summary>
    private void OnBuffShow(GameObject sender)
    {
        string pvpBuffTip = string.Empty;
        // Walks groups 0 to 6, labelling each with string 8243 + group (8243 to 8249). Every key
        // must be present in m_PvPEventBuff, which SetDefenders must have set.
        for (byte gr = 0; gr < 7; gr++)
        {
            string give = _STRINGDATA_.GetString(Convert.ToUInt32(8243 + gr));
            foreach (var id in m_PvPEventBuff[gr])
            {
                pvpBuffTip += TransData.GetPvPEventBuffTip(id, give, GData.GetCountryString()) + "\n\n";
            }
        }

        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0, 0, -850), _STRINGDATA_.GetString(8241), _STRINGDATA_.GetString(8242), pvpBuffTip);
    }

    //==========================================================================
    /// <summary>
    /// 敵チームの表示
    /// </summary>
    private void OnShowDefenderTeam(GameObject sender)
    {
        UISprite toucheBtn = sender.GetComponent<UISprite>();
        ShowDefenderTeam(Array.IndexOf(m_HeroObjFace, toucheBtn));
    }
    //==========================================================================
    /// <summary>
    /// 敵チームの表示処理
    /// </summary>
    /// <param name="iTeamNum"></param>
    private void ShowDefenderTeam(int iTeamNum)
    {
        //該当チームがいるかチェック
        if (m_NowDefenders.Count() <= iTeamNum)
        {
            return;
        }

        // Particles from the previously shown team are removed before building the new one.
        foreach (GameObject _particleObj in m_HeroParticleObj)
        {
            DestroyImmediate(_particleObj);
        }

        m_HeroParticleObj.Clear();

        //陣形の表示
        foreach (GameObject HeroObj in m_DefenderTeamHerobj)
        {
            HeroObj.SetActive(false);
        }
        foreach (var heroData in m_NowDefenders[iTeamNum].cHeroDatas)
        {
            // Unlike OnPvPEdit, the flags map straight to positions: DEFENDER_1→0 through
            // DEFENDER_4→3.
            int PosNum = -1;
            if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_1) != 0)
            {
                PosNum = 0;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_2) != 0)
            {
                PosNum = 1;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_3) != 0)
            {
                PosNum = 2;
            }
            else if ((heroData.uFlag & DB_HERO_DATA.FLAG_PVP_DEFENDER_4) != 0)
            {
                PosNum = 3;
            }
            m_DefenderTeamHerobj[PosNum].SetActive(true);
            _HERODATA_ _herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(heroData.uXID);

            // A missing hero or group record returns from the whole method, so the remaining
            // heroes are not drawn and the popup is not shown.
            if (_herodata == null)
            {
                return;
            }
            _HEROGROUPDATA_ _herogroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(_herodata.uPicid);

            if (_herogroupdata == null)
            {
                return;
            }

            // IIConAPI2の不具合対応
            m_ShowDefenderHeroFace[PosNum].transform.localPosition = new Vector3(0, -_herogroupdata.nOffsetY - 68, -3);
            // The SD picture id gets the suffix "w-00" to form the icon id.
            string iconPicID = GData.PlayerParams.GetCharaSDPicID(heroData.uXID, heroData.IsAwakeSDSet()) + "w-00";
            string iconPicFilePath = GData.PlayerParams.GetCharaPath(heroData.uXID, heroData.IsAwakeSDSet());
            m_ShowDefenderHeroFace[PosNum].LoadAndSetIconExbyCharaSDPic(iconPicID, iconPicFilePath, false, true);
            // Particle is placed 20 units below the face and shifted 1 unit on z, and is kept so
            // the next call can destroy it.
            m_HeroParticleObj.Add(MainScreen.self.SetHeroParticleObj(_herodata, m_ShowDefenderHeroFace[PosNum].transform.parent, m_ShowDefenderHeroFace[PosNum].transform.localPosition - new Vector3(0, 20, 1)));
            m_ShowDefenderLvLabel[PosNum].text = heroData.nLevel.ToString();
            m_ShowDefenderRankSprite[PosNum].spriteName = _HERODATA_.GetPicName(_herodata.cRank,GData.GetCountryString());

        }

        m_ShowDefenderTeam.SetActive(true);
    }
    //==========================================================================
    /// <summary>
    /// 開始ボタン
    /// </summary>
    private void OnBattleStartTeam(GameObject sender)
    {
        BattleStart(Array.IndexOf(m_BattleStart, sender));
    }
    //==========================================================================
    /// <summary>
    /// 開始ボタン
    /// </summary>
    /// <param name="iTeamNum"></param>
    private void BattleStart(int iTeamNum)
    {
        // Slots without an opponent are ignored.
        if (m_NowDefenders.Count() <= iTeamNum)
        {
            return;
        }

        // With no battles left, a purchase is offered only when purchases remain and the country
        // is not Japan. Otherwise a notice is shown. Either way the battle does not start.
        if (GData.PlayerParams.m_MyPvPBattleData.bPvPCount <= 0)
        {
            m_BuyCountPrice = (int)GData.PlayerParams.GetSpecialProduct(9202).uShopProductPrice;
            
            if (GData.PlayerParams.m_MyPvPBattleData.iCanBuy > 0 && !GData.CheckCountry_JP())
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
                                    string.Format(_STRINGDATA_.GetString(8233), GData.PlayerParams.m_MyPvPBattleData.iCanBuy, m_BuyCountPrice), ConfirmToBuyCount);
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
                _STRINGDATA_.GetString(8226), null);
            }
            return;
        }

        // The chosen opponent index is stored before the attack party editor opens.
        m_DefenderTeam = iTeamNum; 
        OnPvPAtkEdit();
    }
    //==========================================================================
    /// <summary>
    /// チーム表示終了ボタン
    /// </summary>
    private void OnBlackBtn(GameObject sender)
    {
        m_ShowDefenderTeam.SetActive(false);
    }
    //==========================================================================
    /// <summary>
    /// pvpランキングボタン
    /// </summary>
    private void OnRankingBoard(GameObject sender)
    {
        MainScreen.self.OpenRankingBoardWnd(3, _STRINGDATA_.GetString(8207)+GData.PlayerParams.m_MyPvPBattleData.iRank.ToString());
    }

    //==========================================================================
    /// <summary>
    /// パネルを閉じる
    /// </summary>
    public void ClosePvPWnd()
    {        
        // Hides every area, including the shop; spawned hero and review objects are left in place.
        m_ShowDefenderTeam.SetActive(false);
        m_PvPBtnArea.SetActive(false);
        m_PvPDefenderArea.SetActive(false);
        m_PvPReviewArea.SetActive(false);

        m_PvPShopArea.SetActive(false);
    }
    //==========================================================================
    /// <summary>
    /// メインから呼び出される守備リストの取得
    /// </summary>
    public void GetDefenders()
    {
        // A fresh empty record replaces the player's data, and the packet holds a reference to
        // that same instance.
        GData.PlayerParams.m_MyPvPBattleData = new PVP_BATTLE_DATA();
        var packet = new C2M_GetPvPBattleData()
        {
            playerPvPData = GData.PlayerParams.m_MyPvPBattleData
        };

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
    }
    //==========================================================================
    /// <summary>
    /// サーバーから守備一覧の取得 +処理
    /// </summary>
    public void SetDefenders(PVP_BATTLE_DATA myData,Dictionary<byte,List<uint>> t_PvPEventBuff = null,long t_ChangeBuffTime = 0)
    {
        // Shows the main areas and hides the review on every call, including the refresh path.
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPReviewArea.SetActive(false);

        // Zero, null or default arguments keep the stored buff time, player data and buff map,
        // which lets the refresh button call this with only null.
        if (t_ChangeBuffTime != 0)
        {
            m_ChangeBuffTime = t_ChangeBuffTime;
        }

        if (myData != null)
        {
            GData.PlayerParams.m_MyPvPBattleData = myData;
        }

        if (t_PvPEventBuff != null)
        {
            m_PvPEventBuff = t_PvPEventBuff;
        }

        // The buff button appears only when a time is stored and it is not earlier than server
        // time; both values are compared as ticks.
        if (m_ChangeBuffTime == 0 || m_ChangeBuffTime < GData.PlayerParams.GetServerTimeTicks())
        {
            m_PvPEventBuffObj.SetActive(false);
        }
        else
        {
            m_PvPEventBuffObj.SetActive(true);
            m_ChangeBuffTimeLabel.text = new DateTime(m_ChangeBuffTime).ToString("yyyy/MM/dd HH:mm");
        }


        // Branches on how many defenders the server sent. With none, all slots are hidden, labels
        // and own heroes are updated, and the method returns before the refresh flag and m_Review
        // are checked.
        switch (GData.PlayerParams.m_PvPBattleDefenders.Count())
        {
            case 0:
                m_PvPDefendersObj[0].SetActive(false);
                m_PvPDefendersObj[1].SetActive(false);
                m_PvPDefendersObj[2].SetActive(false);
                SetLable();

                SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
                return;
            case 1:
                // With one or two defenders, the server array itself becomes m_NowDefenders.
                m_NowDefenders = GData.PlayerParams.m_PvPBattleDefenders; 
                m_PvPDefendersObj[0].SetActive(true);            
                m_PvPDefendersObj[1].SetActive(false);
                m_PvPDefendersObj[2].SetActive(false);
                break;
            case 2:          
                m_NowDefenders = GData.PlayerParams.m_PvPBattleDefenders;
                m_PvPDefendersObj[0].SetActive(true);
                m_PvPDefendersObj[1].SetActive(true);
                m_PvPDefendersObj[2].SetActive(false);
                break;
            // With three or more defenders, three distinct indexes are drawn, and count-- repeats
            // a draw that collides. For example, with three defenders, num1=1, then num2 draws 1
            // (retried) and then 0, so num3 must end as 2. Slot order follows draw order.
            default:
                int num1 = -1;
                int num2 = -1;
                int num3 = -1;
                num1 =  m_Random.Next(0,GData.PlayerParams.m_PvPBattleDefenders.Count());
                for (int count = 0; count < 1; count++)
                {
                    num2 = m_Random.Next(0, GData.PlayerParams.m_PvPBattleDefenders.Count());
                    if (num2 == num1)
                    {                        
                        count--;
                    }
                }

                for (int count = 0; count < 1; count++)
                {
                    num3 = m_Random.Next(0, GData.PlayerParams.m_PvPBattleDefenders.Count());
                    if (num3 == num1 || num3 == num2)
                    {
                        count--;
                    }
                }
               
                m_NowDefenders = new PVP_BATTLE_DATA[] { GData.PlayerParams.m_PvPBattleDefenders[num1], GData.PlayerParams.m_PvPBattleDefenders[num2], GData.PlayerParams.m_PvPBattleDefenders[num3] };
                m_PvPDefendersObj[0].SetActive(true);
                m_PvPDefendersObj[1].SetActive(true);
                m_PvPDefendersObj[2].SetActive(true);
                break;
        }

        // Fills name, rank, main hero icon and recommended level for each offered slot.
        for (int i = 0; i < m_NowDefenders.Count(); i++)
        {
            m_DefendersNameLabel[i].text = m_NowDefenders[i].sNameString;
            m_DefenderRankLabel[i].text = m_NowDefenders[i].iRank.ToString();

            _HERODATA_ _herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NowDefenders[i].uMainHeroID);
            if (_herodata != null)
            {
                // IIConAPI2の不具合対応
                m_HeroObjFace[i].transform.localScale = new Vector3(0, 0, 1);

                _HEROGROUPDATA_ _herogroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(_herodata.uPicid);
                // Icon comes from the main hero's group picture and ball path, and the frame
                // sprite from the hero's attribute.
                string iconPicID = GData.PlayerParams.GetGroupCharaPic(_herodata.id, false);
                m_HeroObjFace[i].LoadAndSetIconExbyMercBall(iconPicID, _herogroupdata.pBallPath);
                m_HeroObjCase[i].spriteName = TransData.AttribBallName(_herodata.cAttrib);

            }
            // Recommended level is the highest nLevel in that team, for example levels 40, 52 and
            // 47 give 52. A team without heroes shows 0.
            int lv = 0;
            foreach (var heroData in m_NowDefenders[i].cHeroDatas)
            {
                if (heroData.nLevel > lv)
                {
                    lv = heroData.nLevel;

                }
            }
            m_AdviceLvLabel[i].text = lv.ToString();
        }

        SetLable();

        // Refresh path ends here, so own heroes and the review state stay as they were.
        if (m_TouchChangeDefender)
        {
            m_TouchChangeDefender = false;
            return;
        }
        // Full path rebuilds the player's own defenders and then opens the review if one was
        // requested.
        SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        if (m_Review)
        {
            OnBattleReview(null);
        }
        m_Review = false;
    }
    //==========================================================================
    /// <summary>
    /// 戦闘回数購入後のラベル更新
    /// </summary>
    public void BuyBattleCount()
    {
        // Only relabels; the new count must already be stored in m_MyPvPBattleData.
        SetLable();
    }
    //==========================================================================
    /// <summary>
    /// PvP編成パネル
    /// </summary>
    public void GoPvPEditWnd(bool flag = false)
    {
        // When true, own heroes are removed from the map first; then the same defender editor as
        // the edit button opens.
        if (flag)
        {
            CleanHero();
        }
        OnPvPEdit(m_PvPEditBtn);
    }
    //==========================================================================
    /// <summary>
    /// ラベルの更新
    /// </summary>
    private void SetLable()
    {
        // All three labels read straight from the player's stored PvP data.
        m_MyPvPRankLabel.text = _STRINGDATA_.GetString(8207) + GData.PlayerParams.m_MyPvPBattleData.iRank.ToString();
        m_PvPBonusPointLabel.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
        m_SurplusCountLabel.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.m_MyPvPBattleData.bPvPCount.ToString();
    }
    //==========================================================================
    /// <summary>
    /// 攻撃キャラ達の編成
    /// </summary>
    private void OnPvPAtkEdit()
    {
        var heroSelects = new List<DB_HERO_DATA>();

        // Saved attack party lives in PlayerPrefs keys "PvPAct1" to "PvPAct4" as unique ids stored
        // as text. An empty key or an unknown hero becomes an empty placeholder, so the list
        // always has four entries.
        for (int i = 0; i < 4; i++)
        {
            if (PlayerPrefs.GetString("PvPAct" + (i + 1)) != string.Empty)
            {
                var hero = GData.PlayerParams.GetHeroDataBylUniqID(Convert.ToInt64(PlayerPrefs.GetString("PvPAct" + (i + 1))));
                if (hero != null)
                {
                    heroSelects.Add(hero);
                }
                else
                {
                    heroSelects.Add(new DB_HERO_DATA());
                }
            }
            else
            {
                heroSelects.Add(new DB_HERO_DATA());
            }
        }
        // Slots 1 and 2 are swapped, matching the position order used in OnPvPEdit; the hero saved
        // under "PvPAct2" goes to heros[2].
        DB_HERO_DATA[] heros = new DB_HERO_DATA[4];
        heros[0] = heroSelects[0];
        heros[1] = heroSelects[2];
        heros[2] = heroSelects[1];
        heros[3] = heroSelects[3];
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -300), heros, AlertPartyWnd.EDIT_PARTY_TYPE.PVP_CHALLENGER);

    }
    //==========================================================================
    /// <summary>
    /// PvPショップの表示
    /// </summary>
    /// <param name="aProductDatas"></param>
    public void OnGetBonus(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        // Each call loads a new shop window, parents it under the shop area 100 units back on z,
        // and registers the back key for the shop.
        m_PvPShopArea.SetActive(true);
        m_PvPShopWnd = GData.dataLoadManager.LoadObject("PvPShopWnd", "ResGUI/MapWnd/").GetComponent<PvPShopWnd>();

        m_PvPShopWnd.transform.parent = m_PvPShopArea.transform;
        m_PvPShopWnd.transform.position = m_PvPShopArea.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_PvPShopWnd.gameObject, true);

        m_PvPShopWnd.ObjShow(true, aProductDatas);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.PVP_WND_SHOP);
    }
    //==========================================================================
    /// <summary>
    /// 戦闘レビューの表示
    /// </summary>
    /// <param name="cPvPReviewDatas"></param>
    public void ShowBattleReveiw(List<PVP_REVIEW_DATA> cPvPReviewDatas)
    {
        // Rebuilds only when nothing is cached or the first entry's lTime has changed; otherwise
        // the existing rows are kept. With a cache present, the new list must be non-empty.
        if (m_PvPReviewObjData.Count == 0 || m_PvPReviewObjData[0].lTime != cPvPReviewDatas[0].lTime)
        {
            if (m_PvPReviewObjList.Count != 0)
            {
                foreach (var item in m_PvPReviewObjList)
                {
                    Destroy(item.gameObject);
                }
                // Destroy takes effect at the end of the frame, so children are detached first to
                // keep Reposition from laying out rows that are about to disappear.
                m_PvPReviewGrid.gameObject.transform.DetachChildren();
                m_PvPReviewObjList.Clear();
            }

            foreach (var PvPReviewdata in cPvPReviewDatas)
            {
                PvPReviewObj _pvpreview = PvPReviewObj.Create(m_PvPReviewGrid.transform, Vector3.zero, PvPReviewdata);
                m_PvPReviewObjList.Add(_pvpreview);
            }

            m_PvPReviewGrid.sorted = true;
            m_PvPReviewGrid.Reposition();

            // The list reference is kept for the lTime comparison on the next call.
            m_PvPReviewObjData = cPvPReviewDatas;
        }
        // Back key is registered on every call, even when the rows are reused.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.PVP_WND_REVIEW);
    }
    //==========================================================================
    /// <summary>
    /// 戦闘レビュー終了
    /// </summary>
    public void CloseBattleReveiw()
    {
        // Restores the main view with the player's defenders rebuilt.
        SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPReviewArea.SetActive(false);
    }
    //==========================================================================
    /// <summary>
    /// 報酬受け取りの表示更新
    /// </summary>
    public void GetRewardRefresh()
    {
        // Refreshes points and the reward notice badge after a claim.
        m_PvPBonusPointLabel.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
        this.GetRewardNotice();
    }
    //==========================================================================
    /// <summary>
    /// 報酬受け取りの最終確認
    /// </summary>
    private void ConfirmToGetReward()
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetPvPReward());
    }
    //==========================================================================
    /// <summary>
    /// 戦闘回数の購入最終確認
    /// </summary>
    private void ConfirmToBuyCount()
    {
        // Re-checks points against the price captured in BattleStart; when short, the charge
        // screen opens instead and no purchase is sent.
        if (GData.PlayerParams.GetPoints() < m_BuyCountPrice)
        {
            MainTask.m_MainTask.GoToChargePoint();
            return;
        }

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BuyPvPBattleCount());
    }
    //==========================================================================
    /// <summary>
    /// レビュー解除
    /// </summary>
    public void CloseBattleTeam()
    {
        // Same steps as CloseBattleReveiw.
        SetPvPHero(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.ToList());
        m_PvPBtnArea.SetActive(true);
        m_PvPDefenderArea.SetActive(true);
        m_PvPReviewArea.SetActive(false);
    }

    public byte GetPosNum()
    {
        return m_cPosNum;
    }

    public List<long> GetSelectedHeroUID()
    {
        // Unique ids of every hero in the player's stored PvP data, in stored order.
        var result = new List<long>();

        for (int i = 0; i < GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.Length; i++)
        {            
            result.Add(GData.PlayerParams.m_MyPvPBattleData.cHeroDatas[i].lUniqID);
        }

        return result;
    }
    private void SetPvPHero(List<DB_HERO_DATA> dbHeros)
    {
        // Heroes from the previous build are destroyed before the new row is made.
        foreach (var mapHero in m_MapHeroObjList)
        {
            if (mapHero != null)
            {
                Destroy(mapHero.gameObject);
            }
        }
        m_MapHeroObjList.Clear();
        MapHeroObj heroObj = null;
        int count = 1;

        // Keyed by the hero's flag masked with heroTypeMask: the first hero for each key wins,
        // later ones are skipped, and the row follows ascending key order.
        var selectedHero = new SortedList<uint, DB_HERO_DATA>();

        uint heroTypeMask = 1920;

        foreach (var currentHero in dbHeros)
        {
            var heroType = currentHero.uFlag & heroTypeMask;
            if (!selectedHero.ContainsKey(heroType))
            {
                selectedHero.Add(heroType, currentHero);
            }
            else
            {
                continue;
            }
        }

        foreach (var hero in selectedHero.Values)
        {
            heroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();

            heroObj.transform.parent = m_HeroArea.transform;
            // x = (count − n)·90 + (count − 1)·90, with n the input count. For n = 4 this gives
            // −270, −90, 90 and 270, a row 180 apart centred on 0.
            heroObj.transform.localPosition = new Vector3((count - (dbHeros.Count)) * 90 + (count - 1) * 90, 104, 0);
            heroObj.transform.eulerAngles = Vector3.zero;
            heroObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(heroObj.gameObject, true);
            heroObj.SetPvPHero(hero,true);
            m_MapHeroObjList.Add(heroObj);
            count++;
        }
    }

    // 再編成時 GoPvPEditWndより一時的に操作する
    public void CleanHero()
    {
        // Removes the player's heroes from the map without touching the stored data.
        foreach (var mapHero in m_MapHeroObjList)
        {
            if (mapHero != null)
            {
                Destroy(mapHero.gameObject);
            }
        }
        m_MapHeroObjList.Clear();
    }

    public void GetRewardNotice()
    {
        // The notice value is −2 while an unclaimed reward exists and 0 otherwise.
        CountObj.ShowCountObj(CountObj.CountType.PVP_GET_REWARD, (GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0)?-2:0);
    }

}
