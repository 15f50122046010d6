/*
 * Shows one hero slot in a party editor, filling its sprites and labels from a hero record or
 * blanking them for an empty slot. Create and Empty load the prefab, place and scale it, then fill
 * it through SetData or SetEmpty and build the buff icons with SetBuffPic. Press and drag events
 * share two flags with the press-timer coroutine: a long hold opens a hero tip, a tap forwards an
 * edit request to whichever party window is open, and a drag makes the picture follow the pointer
 * until release. The picture's resting position is saved when its icon loads and restored on
 * release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
public class PartyHeroObj : MonoBehaviour
{
    public UISprite m_HeroPic;        //hero pic
    public UISprite m_HeroRank;       //hero rank
    public UISprite m_HeroJob;        //hero job
    /// <summary>
    /// Filled only by SetBuffPic, keyed by resistance type. Dictionary.Add throws on a repeated
    /// key, so SetBuffPic must run once per object; Create and Empty each call it once.
    /// </summary>
    public Dictionary<_BUFFDATA_.BuffType,GameObject> m_BuffPicDic = new Dictionary<_BUFFDATA_.BuffType,GameObject>();
    public UILabel m_HeroLv;          //hero level
    public UILabel m_HeroName;        //hero name
    public UILabel m_HeroCost;        //hero cost
    public UILabel m_HeroRecoSoulPoint; //hero soul point requirement
    public UILabel m_HeroHp;          //英雄HP
    public UILabel m_HeroSp;          //英雄SP
    public UIFilledSprite m_HeroHpBar;  //英雄HP条 
    public UIFilledSprite m_HeroSpBar;  //英雄SP条 
    public GameObject m_PVEObj;       //英雄PVE数值面板
    public UIGrid m_HeroBuffArea;             //buff area
    public GameObject m_EventBtn;     //event obj
    public GameObject m_FriendMark;   //表示此英雄是好友的
    public GameObject m_StatusObjs;        //表示状态的物件
    public DB_HERO_DATA m_HeroDBData = null;
    public CTeamPos m_ActPos;

    public UIEventListener.VectorDelegate m_ChangePage = null;
    /// <summary>
    /// Resting local position of the hero picture, saved in SetHeroIcon and put back when a press
    /// ends so a dragged picture snaps home.
    /// </summary>
    Vector3 PicPos;

    /// <summary>
    /// Set by OnDragEvt and cleared on each new press; while true, OnPressEvtCo skips the tap
    /// branch so a drag is not also treated as a click.
    /// </summary>
    private bool m_bDragState;
    /// <summary>
    /// Mirrors the current press state; OnPressEvtCo polls it, and both release and drag start
    /// clear it to end the hold timer.
    /// </summary>
    private bool m_bPressState;

    public Dictionary<uint, CSkill> m_LinkSkills = new Dictionary<uint,CSkill>();
    public int m_RecoSoulPoint;

    /// <summary>
    /// Forwards the drop to the PartyWnd party object if that window is open, otherwise to
    /// AlertPartyWnd's; if neither is open the drop is ignored.
    /// </summary>
    public void DropPartyUI(GameObject go, GameObject dragged)
    {
        if(GeneralWnd<PartyWnd>.m_Self!=null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj!=null)
            GeneralWnd<PartyWnd>.m_Self.m_PartyObj.DropPartyUI (go, dragged);
        else if(GeneralWnd<AlertPartyWnd>.m_Self!=null && GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj!=null)
            GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.DropPartyUI (go, dragged);
    }

    /// <summary>
    /// Clearing the press flag makes the hold timer stop waiting, and the drag flag keeps it from
    /// treating the press as a tap. The follow coroutine is started by name so the string
    /// StopCoroutine in OnPressEvt can stop it.
    /// </summary>
    public void OnDragEvt(GameObject go , Vector2 v2)
    {
        m_bPressState = false;
        m_bDragState = true;

        if(m_HeroPic != null)
            m_HeroPic.gameObject.SetActive(true);
        //开启走动效果
        StartCoroutine("MomoHeadAni");
    }

    /// <summary>
    /// On press, StopAllCoroutines cancels any leftover timer or follow loop before a new timer
    /// starts. On release, the picture returns to PicPos and the follow loop stops.
    /// </summary>
    public void OnPressEvt(GameObject go, bool state)
    {
        m_bPressState = state;

        //按住的时候0.3s才弹出tip
        if (state)
        {
            m_bDragState = false;
            StopAllCoroutines();
            StartCoroutine("OnPressEvtCo");
        }
        else
        {
            if(m_HeroPic != null)
                m_HeroPic.transform.localPosition = PicPos;
            StopCoroutine("MomoHeadAni");
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup so the 0.3 s hold is measured regardless of Time.timeScale. When
    /// the tutorial window exists and its check fails, the wait is skipped and the press goes
    /// straight to the tap branch.
    /// </summary>
    IEnumerator OnPressEvtCo()
    {
        float fStartTime = Time.realtimeSinceStartup;

        if(NewHandWnd.m_Self == null
            || NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43)
        {
            // Polls once per frame; a hold of at least 0.3 s opens the tip and ends the coroutine,
            // so it never reaches the tap handling below.
            while (m_bPressState)
            {
                if (Time.realtimeSinceStartup - fStartTime >= 0.3f)
                {
                    //在外面弹Tip
                    ShowTip(null);
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached on a release before 0.3 s, on a drag (which clears the press flag), or when the
        // wait was skipped; only the non-drag cases act.
        if (!m_bDragState)
		{
							//队伍编辑界面
            if(m_FriendMark.activeInHierarchy)
            {
                if (m_HeroDBData != null)
                    BackKeys.self.PlayBack(null);
                else if (GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null)
    				GeneralWnd<PartyWnd>.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
                else if (GeneralWnd<AlertPartyWnd>.m_Self != null && GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj != null)
                    GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
            }
            else if (GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null)
            {
                GeneralWnd<PartyWnd>.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
            }
            else if (GeneralWnd<AlertPartyWnd>.m_Self != null && GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj != null)
            {
                GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
            }
        }
    }

    /// <summary>
    /// Maps pointer pixels onto a 720 by 1280 space centred on the origin. For a 1080-wide screen
    /// Xrate is 0.667, so a pointer at x 540 gives 540 × 0.667 − 360 = 0, the centre. It sets the
    /// world position, keeps z, and loops every frame until stopped by name or by
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator MomoHeadAni()
    {
        float Xrate = 720f / (float)Screen.width;
        float Yrate = 1280f / (float)Screen.height;

        float fNewPosX = 0;
        float fNewPosY = 0;
        Vector3 pressPos = new Vector3(0, 0, 0);
        
        while (true)
        {
            pressPos = Input.mousePosition;
            fNewPosX = (pressPos.x * Xrate - 360f);
            fNewPosY = (pressPos.y * Yrate - 640f);
            m_HeroPic.transform.position = new Vector3(fNewPosX, fNewPosY, m_HeroPic.transform.position.z);
            yield return null;
        }
    }

    /// <summary>
    /// A null record goes to SetEmpty and nothing else is set.
    /// </summary>
    public void SetData(DB_HERO_DATA HeroDBData)
    {
        if (HeroDBData == null)
        {
            SetEmpty();
            return;
        }

        m_HeroDBData = HeroDBData;
        ProtoHero ProtoData = new ProtoHero(m_HeroDBData);
        // The HP/SP panel and numbers show only in the AlertPartyWnd PvE mode, where the name
        // label is blanked instead.
        if (GeneralWnd<AlertPartyWnd>.m_Self != null && GeneralWnd<AlertPartyWnd>.m_Self.partyType == AlertPartyWnd.EDIT_PARTY_TYPE.PVE_WND)
        {
            m_PVEObj.SetActive(true);
            // A stored HP of −1 is shown as full: with nHPMax 1200 the label reads "1200/1200" and
            // the bar fills to 1. Otherwise 300 HP gives "300/1200" and a fill of 0.25.
            if (m_HeroDBData.iPvE_HP == -1)
            {
                m_HeroHp.text = ProtoData.nHPMax + "/" + ProtoData.nHPMax;
                m_HeroHpBar.fillAmount = (float)ProtoData.nHPMax / (float)ProtoData.nHPMax;
            }
            else
            {
                m_HeroHp.text = m_HeroDBData.iPvE_HP + "/" + ProtoData.nHPMax;
                m_HeroHpBar.fillAmount = (float)m_HeroDBData.iPvE_HP / (float)ProtoData.nHPMax;
            }
            //2015/07/05改成 十足计
            m_HeroSpBar.fillAmount = m_HeroDBData.iPvE_SP / 10.0f;
            m_HeroSp.text = m_HeroDBData.iPvE_SP + "/10";
            m_HeroName.text = "";
        }
        else
        {
            m_HeroName.text = ProtoData.XmlData.pName;
            m_PVEObj.SetActive(false);
        }

        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179),ProtoData.nLevel);
        m_HeroCost.text = _STRINGDATA_.GetString(178) + ":" + ProtoData.XmlData.uCost;

        string pPrefix = GData.PlayerParams.GetCharaSDPicID(ProtoData.uXID, ProtoData.bAwakeSDSet) + "w-00";
        string pDir = GData.PlayerParams.GetCharaPath(ProtoData.uXID, ProtoData.bAwakeSDSet);

        // The icon loads with SetHeroIcon as its callback and ProtoData as its argument; the
        // picture is placed there, not here.
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(pPrefix, pDir, SetHeroIcon, ProtoData, false, true);

        // The rank sprite name is the same either way; only the atlas it comes from depends on the
        // country check.
        if (GData.CheckCountry_TI())
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(ProtoData.XmlData.cRank, GData.GetCountryString()), "uiHeroBall");
        else
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(ProtoData.XmlData.cRank, GData.GetCountryString()), "ui_common01");
        // Attributes 1, 2 and 3 pick the red, green or blue job icon; any other value leaves the
        // job sprite as it was.
        switch (ProtoData.XmlData.cAttrib)
        {
            case 1: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case 2: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            case 3: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
        }
    }

    /// <summary>
    /// Does nothing unless the argument is a ProtoHero. The picture sits at x 15 and y −64 minus
    /// the group's offset, so an nOffsetY of 10 gives y −74; that spot becomes PicPos.
    /// </summary>
    private void SetHeroIcon(object obj)
    {
        ProtoHero ProtoData = obj as ProtoHero;
        if(ProtoData != null)
        {
            string pPrefix = GData.PlayerParams.GetCharaSDPicID(ProtoData.uXID, ProtoData.bAwakeSDSet) + "w-00";
            string pDir = GData.PlayerParams.GetCharaPath(ProtoData.uXID, ProtoData.bAwakeSDSet);
            
            m_HeroPic.SetIconEx(pPrefix, pDir, "ResDATA/MERC_PIC/" + pDir + "/", true, true);
            
            m_HeroPic.transform.localPosition = new Vector3(15.0f, -64f + -(float)ProtoData.GroupData.nOffsetY, m_HeroPic.transform.localPosition.z);
            PicPos = m_HeroPic.transform.localPosition;
        }
    }

    /// <summary>
    /// The scale shrinks x and y to 0.8 of the prefab's and keeps z. The PvE panel is switched off
    /// before SetData so only SetData's PvE branch turns it back on. The friend mark is set after
    /// SetData because SetEmpty, reached on a null record, switches it off.
    /// </summary>
    public static PartyHeroObj Create(Transform Parent, Vector3 Pos, string pName, DB_HERO_DATA HeroDBData, UIEventListener.VectorDelegate ChangePage, CTeamPos teamPos, bool bDisplay, bool bFriend = false)
    {
        PartyHeroObj pObj = GData.dataLoadManager.LoadObject("PartyHeroObj", "ResGUI/BattleWnd/").GetComponent<PartyHeroObj>();
        pObj.transform.parent = Parent;
        pObj.transform.localPosition = Pos;
        pObj.gameObject.name = pName;
        pObj.gameObject.transform.localScale = new Vector3(pObj.gameObject.transform.localScale.x * 0.8f, pObj.gameObject.transform.localScale.y * 0.8f, pObj.gameObject.transform.localScale.z);
        NGUITools.SetActive(pObj.gameObject, true);
        pObj.m_ChangePage = ChangePage;
        pObj.m_ActPos = teamPos;
        pObj.m_PVEObj.SetActive(false);
        pObj.SetData(HeroDBData);
        pObj.m_FriendMark.SetActive(bFriend);
        pObj.m_StatusObjs.SetActive(bDisplay);
        pObj.SetBuffPic();
        return pObj;
    }

    /// <summary>
    /// Same setup as Create without a hero; m_ChangePage stays null, so ChangePage does nothing for
    /// this slot.
    /// </summary>
    public static PartyHeroObj Empty(Transform Parent, Vector3 Pos, string pName, CTeamPos teamPos, bool bDisplay ,bool bFriend = false)
    {
        PartyHeroObj pObj = GData.dataLoadManager.LoadObject("PartyHeroObj", "ResGUI/BattleWnd/").GetComponent<PartyHeroObj>();
        
        //设定家人
        pObj.transform.parent = Parent;
        pObj.transform.localPosition = Pos;
        pObj.gameObject.name = pName;
        pObj.gameObject.transform.localScale = new Vector3(pObj.gameObject.transform.localScale.x * 0.8f, pObj.gameObject.transform.localScale.y * 0.8f, pObj.gameObject.transform.localScale.z);
        NGUITools.SetActive(pObj.gameObject, true);
        pObj.m_PVEObj.SetActive(false);

        pObj.m_ActPos = teamPos;
        pObj.SetEmpty();
        pObj.m_FriendMark.SetActive(bFriend);
        pObj.m_StatusObjs.SetActive(bDisplay);
        pObj.SetBuffPic();
        return pObj;
    }

    /// <summary>
    /// The event button's collider stays enabled so an empty slot still takes presses and drops.
    /// The PvE panel is hidden here only in PvE mode.
    /// </summary>
    public  void SetEmpty()
    {
        m_HeroDBData = null;
        m_HeroPic.spriteName = "";
        m_HeroPic.atlasName = "";
        m_HeroRank.spriteName = "";
        m_HeroRank.atlasName = "";
        m_HeroJob.spriteName = "";
        m_HeroJob.atlasName = "";
        m_HeroLv.text = "";
        m_HeroName.text = "";
        m_HeroCost.text = "";
        m_HeroRecoSoulPoint.text = "";
        m_EventBtn.GetComponent<BoxCollider>().enabled = true;
        m_FriendMark.SetActive(false);
        if (GeneralWnd<AlertPartyWnd>.m_Self != null && GeneralWnd<AlertPartyWnd>.m_Self.partyType == AlertPartyWnd.EDIT_PARTY_TYPE.PVE_WND)
        {
            m_PVEObj.SetActive(false);
        }
    }

    //显示自己身上的信息
    public void ShowTip(GameObject Obj)
    {
        // An empty slot shows no tip. The tip is created first, then given its type and hero
        // through FriendDataTip's static instance.
        if (m_HeroDBData != null)
        {
            FriendDataTip.Create(MainScreen.self.transform, new Vector3(0.0f, 0.0f, -1260));

            GeneralWnd<FriendDataTip>.m_Self.m_infotype = FriendDataTip.INFOTYPE.HERO;
            GeneralWnd<FriendDataTip>.m_Self.SetData(m_HeroDBData);
        }
    }

    private void ChangePage(Vector2 delta)
    {
        // Calls back only while this component is enabled, its object is active and a callback was
        // supplied.
        if (this.enabled && NGUITools.GetActive(gameObject) && m_ChangePage != null)
            m_ChangePage(gameObject, delta);
    }

    /// <summary>
    /// Adds five resistance icons as new children of the buff grid, each recorded in m_BuffPicDic.
    /// Every sprite is tinted 70% of the way from white to black, giving RGB 0.3 with full alpha;
    /// Reposition then lays the children out in the grid.
    /// </summary>
    public void SetBuffPic()
    {
        GameObject objBuff1 = new GameObject();
        objBuff1.transform.parent = m_HeroBuffArea.transform;
        objBuff1.transform.localPosition = Vector3.zero;
        objBuff1.name = "3_RESIST_DIZZY";
        UISprite pSprite1 = objBuff1.AddComponent<UISprite>();
        pSprite1.LoadAndSetIconExbyAtlas("AntiSpin", "ui_common01");
        pSprite1.color = Color.Lerp(Color.white, Color.black, 0.7f);

        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_DIZZY, objBuff1);

        GameObject objBuff2 = new GameObject();
        objBuff2.transform.parent = m_HeroBuffArea.transform;
        objBuff2.transform.localPosition = Vector3.zero;
        objBuff2.name = "4_RESIST_STONE";
        UISprite pSprite2 = objBuff2.AddComponent<UISprite>();
        pSprite2.LoadAndSetIconExbyAtlas("AntiStone", "ui_common01");
        pSprite2.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_STONE, objBuff2);

        GameObject objBuff3 = new GameObject();
        objBuff3.transform.parent = m_HeroBuffArea.transform;
        objBuff3.transform.localPosition = Vector3.zero;
        objBuff3.name = "5_RESIST_SILENT";
        UISprite pSprite3 = objBuff3.AddComponent<UISprite>();
        pSprite3.LoadAndSetIconExbyAtlas("AntiSlient", "ui_common01");
        pSprite3.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_SILENT, objBuff3);

        GameObject objBuff4 = new GameObject();
        objBuff4.transform.parent = m_HeroBuffArea.transform;
        objBuff4.transform.localPosition = Vector3.zero;
        objBuff4.name = "6_RESIST_SLEEP";
        UISprite pSprite4 = objBuff4.AddComponent<UISprite>();
        pSprite4.LoadAndSetIconExbyAtlas("AntiSleep", "ui_common01");
        pSprite4.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_SLEEP, objBuff4);

        GameObject objBuff5 = new GameObject();
        objBuff5.transform.parent = m_HeroBuffArea.transform;
        objBuff5.transform.localPosition = Vector3.zero;
        objBuff5.name = "7_RESIST_POISON";
        UISprite pSprite5 = objBuff5.AddComponent<UISprite>();
        pSprite5.LoadAndSetIconExbyAtlas("AntiPoison", "ui_common01");
        pSprite5.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_POISON, objBuff5);

        m_HeroBuffArea.Reposition();
    }


    /// <summary>
    /// An empty slot returns 0.
    /// </summary>
    public UInt32 GetHeroXID()
    {
        if (m_HeroDBData != null)
            return m_HeroDBData.uXID;
        return 0;
    }

    /// <summary>
    /// An empty slot returns 0.
    /// </summary>
    public long GetHeroUID()
    {
        if (m_HeroDBData != null)
            return m_HeroDBData.lUniqID;
        return 0;
    }

}
