/*
 * Shows up to four heroes in one row and reacts to touches on their portraits. After Create or
 * Clone fixes the four hero-group ids, SetData must run to hook the press and drag handlers and
 * fill each slot's portrait, number, name and tint. A press starts the OpenHeroDetail coroutine.
 * Holding 0.3 s opens a hero detail window, or an alert for a hero that is not logged. A short tap
 * without dragging plays the attack animation, which chains back to the looping wait animation
 * through end callbacks. The press and drag flags and the per-slot bShowAtks flags are the state
 * these handlers share.
 */
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

using UnityEngine;

public class HeroFourObj : MonoBehaviour
{
    public GameObject m_Bg;

    public GameObject[] m_HeroObjs = new GameObject[4];

    public GameObject[] m_PicBtns = new GameObject[4];                //点击按钮实现效果

    public UISprite[] m_Pics = new UISprite[4];                       //头像

    public UILabel[] m_HeroNames = new UILabel[4];                    //名字

    public UILabel[] m_HeroNos = new UILabel[4];                      //编号

    public uint[] m_PicIDs = new uint[4];                             //picid


    public UISpriteAnimation[] m_Anis = new UISpriteAnimation[4];
    [HideInInspector]public Vector3 m_Center;

    private bool m_bDragState = false;                                //拖动状态
    private bool m_bPressState = false;                               //按压状态

    private bool[] bShowAtks = new bool[4];                          //英雄播放攻击动画中
    private _HEROGROUPDATA_[] aHerpGroupDatas = new _HEROGROUPDATA_[4];   //英雄组

    public static HeroFourObj Create(Transform Parent,Vector3 Pos,uint lPicID1, uint lPicID2, uint lPicID3,uint lPicID4)
    {
        HeroFourObj item = GData.dataLoadManager.LoadObject("HeroFourObj", "ResGUI/VientianeBookWnd/").GetComponent<HeroFourObj>();
        item.transform.parent = Parent;
        item.transform.localPosition = Pos;

        // Slot i of every parallel array belongs to m_PicIDs[i]; a zero id makes SetData hide that
        // slot.
        item.m_PicIDs = new uint[4] { lPicID1, lPicID2, lPicID3, lPicID4 };

        item.m_Center = Pos;

        // Uses NGUI drag contents so a drag that starts on the background or on a portrait button
        // moves the enclosing draggable panel.
        item.m_Bg.AddComponent<UIDragPanelContents>();
        foreach (GameObject o in item.m_PicBtns)
        {
            o.AddComponent<UIDragPanelContents>();
        }
        NGUITools.SetActive(item.gameObject, true);

        return item;
    }

    public static HeroFourObj Clone(HeroFourObj src, Vector3 Pos, uint lPicID1, uint lPicID2, uint lPicID3, uint lPicID4)
    {
        // Adds a second component to the source's own game object instead of loading a prefab. The
        // widget arrays are assigned by reference, so both components drive the same widgets. The
        // id array, attack flags and group data stay separate per component.
        HeroFourObj item = src.gameObject.AddComponent<HeroFourObj>();

        item.m_HeroObjs = src.m_HeroObjs;
        item.m_PicBtns = src.m_PicBtns;
        item.m_Pics = src.m_Pics;
        item.m_HeroNames = src.m_HeroNames;
        item.m_HeroNos = src.m_HeroNos;

        item.m_PicIDs = new uint[4] { lPicID1, lPicID2, lPicID3, lPicID4 };

        item.m_Anis = src.m_Anis;

        item.m_Center = Pos;

        return item;
    }

    public void SetData()
    {
        foreach (GameObject go in m_PicBtns)
        {
            // Plain assignment replaces any earlier handlers, so calling SetData again does not
            // stack listeners.
            UIEventListener.Get(go).onPress = OnPressEvt;
            UIEventListener.Get(go).onDrag = OnDragEvt;
        }

        _HERODATA_ data = null;
        for (int i = 0; i < 4; i++)
        {
            // A missing group or hero record returns at once, which leaves every later slot as it
            // was, including its active state.
            if (m_PicIDs[i] != 0)
            {
                aHerpGroupDatas[i] = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicIDs[i]);
                if (aHerpGroupDatas[i] == null)
                    return;
                data = _GAMEDATA_<uint, _HERODATA_>.GetData(aHerpGroupDatas[i].uHeroXID);

                if (data == null)
                    return;

                // The group id goes into the sprite's object name because SetPicActive parses it
                // back with Convert.ToUInt32 to find the group record.
                m_Pics[i].gameObject.name = m_PicIDs[i].ToString();
                // For example, uSDPicID 105 gives the sprite name "105w-00".
                string m_strHeroName = aHerpGroupDatas[i].uSDPicID + "w-00"; 
                m_Pics[i].LoadAndSetIconExbyCharaSDPic(m_strHeroName, aHerpGroupDatas[i].pPicPath, new WWWResLoader.LoadResBack(SetPicActive), m_Pics[i], true, true);
                

                // uHeroNo 7 shows as "No.007"; PadLeft never truncates, so 1234 stays "No.1234".
                m_HeroNos[i].text = "No." + aHerpGroupDatas[i].uHeroNo.ToString().PadLeft(3, '0');
                // Number labels are hidden whenever CheckCountry_JP is true.
                m_HeroNos[i].gameObject.SetActive(!GData.CheckCountry_JP());
                
                m_HeroNames[i].thinToFit = false;
                m_HeroNames[i].gameObject.transform.localScale = new Vector3(24, 24, 1);
                // The name is masked as "？？？" only in the JP case for a hero that is not logged.
                m_HeroNames[i].text = (GData.CheckCountry_JP() && !GData.PlayerParams.IsLogHeroPicID(m_PicIDs[i])) ? "？？？" : data.pName;
                m_HeroNames[i].thinToFit = true;
                // Logged heroes are white. Unlogged heroes are lerped 70% toward black, or shown
                // fully black in the JP case.
                m_Pics[i].color = GData.PlayerParams.IsLogHeroPicID(m_PicIDs[i]) ? Color.white : (!GData.CheckCountry_JP() ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.black);
                // Ani_Atk returns early on a disabled animation, so unlogged heroes never play the
                // attack.
                m_Anis[i].enabled = GData.PlayerParams.IsLogHeroPicID(m_PicIDs[i]) ? true : false; ;
                //控制开关
                m_HeroObjs[i].SetActive(true);
            }
            else
            {
                m_HeroObjs[i].SetActive(false);
            }
        }
    
    }



    /// <summary>
    /// Clearing the press flag ends the OpenHeroDetail loop, and setting the drag flag makes it
    /// skip the tap animation.
    /// </summary>
    void OnDragEvt(GameObject go, Vector2 v2)
    {
        //按压状态 = 否
        m_bPressState = false;
        //拖动状态 = 是
        m_bDragState = true;
    }

    void OnPressEvt(GameObject go, bool state)
    {
        // The button's position in m_PicBtns is the slot index used by every parallel array.
        int nIndex = System.Array.IndexOf(m_PicBtns, go);
        //按压状态 = state
        m_bPressState = state;
        //按压状态判断
        if (state)
        {

            //拖动状态 = 否
            m_bDragState = false;
            // Stopping earlier coroutines keeps a single hold timer, so each new press restarts
            // the 0.3 s count. A release only clears m_bPressState, which lets the running
            // coroutine leave its loop and decide.
            StopAllCoroutines();
            StartCoroutine(OpenHeroDetail(nIndex));
        }
    }

    /// <summary>
    /// Polls once per frame while the press lasts. Either the 0.3 s threshold or a started drag
    /// ends it with no tap animation.
    /// </summary>
    IEnumerator OpenHeroDetail(int index)
    {
        float fStartTime = Time.time;

        // 0.3s > 开启英雄详细界面
        while (m_bPressState)
        {
            if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
            {
                yield break;
            }

            if ((Time.time - fStartTime) >= 0.3f)
            {
                // For a logged hero, an existing detail window is destroyed before the new one is
                // created from a fake hero record. Otherwise string 5819 is formatted with the
                // displayed name, which may be the masked "？？？".
                if (GData.PlayerParams.IsLogHeroPicID(m_PicIDs[index]))
                {
                    _HEROGROUPDATA_ tGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicIDs[index]);
                    DB_HERO_DATA dbdata = CreateFakeHero(tGroupData.uHeroXID);
                    if (GeneralWnd<HeroDetailWnd>.m_Self != null) GeneralWnd<HeroDetailWnd>.DestroyWnd();
                    HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), dbdata, true, true, true);
                }
                else{
                    AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0,0,-1200),string.Format(_STRINGDATA_.GetString(5819),m_HeroNames[index].text));
                }

                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // Reached only when the press was released before 0.3 s, and it plays the attack only if
        // no drag was flagged.
        if (!m_bDragState)
        {
            //播放攻击动画
            Ani_Atk(index);
        }
    }



    /// <summary>
    /// 播放攻击动画选项
    /// </summary>
    /// <param name="index"></param>
    void Ani_Atk(int index)
    {
        if (m_Anis[index] == null || m_Anis[index].enabled == false)
            return;

        // bShowAtks blocks a new attack on this slot until Ani1_KeepWait clears it.
        if (bShowAtks[index])
            return;
        else
            bShowAtks[index] = true;
        
        m_Anis[index].loop = false;
        // With uSDPicID 105 the attack prefix is "105a-0", played once because loop is false.
        m_Anis[index].namePrefix = aHerpGroupDatas[index].uSDPicID + GetAtkName;
        m_Anis[index].Reset();
        // When the attack ends, Ani1_Atk2 resets and replays it with the same prefix.
        // Ani1_KeepWait then follows as the next end callback.
        m_Anis[index].mEndCallBackValue = Ani1_Atk2;
        m_Anis[index].mValue = index;
        m_Anis[index].enabled = true;
    }

    void Ani1_Atk2(int index)
    {
        m_Anis[index].Reset();
        m_Anis[index].mEndCallBackValue = Ani1_KeepWait;
        m_Anis[index].mValue = index;
        m_Anis[index].enabled = true;
    }

    void Ani1_KeepWait(int index)
    {
        m_Anis[index].loop = true;
        // Returns to the looping wait prefix, e.g. "105w-0", and drops the end callback so the
        // chain stops.
        m_Anis[index].namePrefix = aHerpGroupDatas[index].uSDPicID + GetWaitName;
        m_Anis[index].Reset();
        m_Anis[index].enabled = true;
        m_Anis[index].mEndCallBackValue = null;
        m_Anis[index].mValue = 0;

        bShowAtks[index] = false;
    }


    void SetPicActive(object obj)
    {
        UISprite aPicObj = obj as UISprite;

        UISpriteAnimation aNewAni = aPicObj.gameObject.GetComponent<UISpriteAnimation>();
        
        if (obj == null)
            return;

        
        _HEROGROUPDATA_ aHeroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(aPicObj.gameObject.name));
        // Sets up the looping wait animation at 8 frames per second. With nOffsetY 12 the sprite
        // sits at y = -(12 + 68) = -80.
        aNewAni.namePrefix = aHeroGroup.uSDPicID + "w-";

        aNewAni.framesPerSecond = 8;
        aNewAni.transform.localPosition = new Vector3(0, -(aHeroGroup.nOffsetY + 68), 0);
        aNewAni.loop = true;
        NGUITools.SetActive(aNewAni.gameObject, true);
    }


    /// <summary>
    /// 根据ID创建虚拟英雄
    /// </summary>
    /// <param name="uHeroID"></param>
    DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        // Builds a display-only hero record, returning null when the hero id has no data. Level is
        // the maximum that GetLvMax gives for the hero's rank. Weapon and armor come from the hero
        // data, and every experience, account and reinforcement field is zero.
        _HERODATA_ tHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);

        if (tHeroData == null)
            return null;

        DB_HERO_DATA tFakeData = new DB_HERO_DATA();
        tFakeData.lUniqID = TELRELIN.Utility.lUnique;
        tFakeData.nLevel = tHeroData.GetLvMax(tHeroData.cRank, 0);
        tFakeData.lAccID = 0;
        tFakeData.lExp = 0;
        tFakeData.uFlag = 0;
        tFakeData.uXID = uHeroID;
        tFakeData.lDeleteTime = 0;
        tFakeData.uGP = 0;
        tFakeData.uWeapon = tHeroData.uWeapon;
        tFakeData.uWReinHP = 0;
        tFakeData.uWReinATK = 0;
        tFakeData.uWReinDEF = 0;
        tFakeData.uWReinCRIT = 0;
        tFakeData.uArmor = tHeroData.uArmor;
        tFakeData.uAReinHP = 0;
        tFakeData.uAReinATK = 0;
        tFakeData.uAReinDEF = 0;
        tFakeData.uAReinCRIT = 0;

        return tFakeData;
    }

    /// <summary>
    /// Suffixes appended to uSDPicID to form the attack and wait animation prefixes.
    /// </summary>
    string GetAtkName
    {
        get { return "a-0"; }
    }

    string GetWaitName
    {
        get { return "w-0"; }
    }
}
