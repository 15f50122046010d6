/*
 * Shows one hero portrait in the event book detail pane: it finds the hero group for a picture ID,
 * loads the first standby frame, and runs a looping standby animation for a logged hero or a
 * darkened still image otherwise. Press and drag events on the portrait button set two flags that
 * a coroutine polls. Holding for 0.3 seconds opens the hero detail window or an alert, and a short
 * tap plays the attack animation twice before standby resumes.
 */
using UnityEngine;
using System.Collections;

public class EventBookHero : MonoBehaviour {

    public GameObject m_PicAtkBtn;
    public UISprite m_Pic;
    public UISpriteAnimation m_Ani;
    public UILabel m_HeroName;
    /// <summary>
    /// True from the start of an attack until KeepWait restores standby; Atk ignores taps while it
    /// is set.
    /// </summary>
    private bool bShowAtk = false;
    private bool m_bDragState = false;
    /// <summary>
    /// Mirrors the button's pressed state; the long-press coroutine loops only while it is true.
    /// </summary>
    private bool m_bPressState = false;

    TELRELIN.GameData._HEROGROUPDATA_ m_GroupData;
    TELRELIN.GameData._HERODATA_ m_HeroData;

    void Start()
    {
        UIEventListener.Get(m_PicAtkBtn).onPress = OnPressEvt1;
        UIEventListener.Get(m_PicAtkBtn).onDrag = OnDragEvt;
    }

    public static EventBookHero Create(Transform Parent, Vector3 Pos, uint uPicID , bool bShow)
    {
        EventBookHero EventBookHero = GData.dataLoadManager.LoadObject("EventBookHero", "ResGUI/EventBookWnd/").GetComponent<EventBookHero>();
        EventBookHero.transform.parent = Parent;
        EventBookHero.transform.localPosition = Pos;
        NGUITools.SetActive(EventBookHero.gameObject, true);

        EventBookHero.SetPic(uPicID);
        
        if (!bShow)
        {
            // Nulling the animation makes Atk return early, so taps on an unseen hero do nothing,
            // and the 0.2 grey tint darkens the still image.
            EventBookHero.m_Ani.enabled = false;
            EventBookHero.m_Ani = null;
            EventBookHero.m_Pic.color = new Color(0.2f, 0.2f, 0.2f);
        }
        else
        {
            EventBookHero.m_Ani.enabled = true;
            EventBookHero.m_Ani.namePrefix = EventBookHero.m_GroupData.uSDPicID + EventBookHero.GetWaitName;
        }
        return EventBookHero;
    }

    void SetPic(uint uPicID)
    {
        // Returns without setting m_GroupData or m_HeroData when the picture ID has no hero group.
        TELRELIN.GameData._HEROGROUPDATA_ GroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(uPicID);
        if (GroupData == null)
            return;
        m_HeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(GroupData.uHeroXID);

        m_GroupData = GroupData;
        // The ID is stored as the object name because SetPicActive reads it back to find the group
        // once the load finishes.
        m_Pic.gameObject.name = uPicID.ToString();

        string pPicID = m_GroupData.uSDPicID + "w-00";

        m_Pic.LoadAndSetIconExbyCharaSDPic(pPicID, m_GroupData.pPicPath, SetPicActive, m_Pic, true, true);
    }

    void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
        m_bDragState = true;
    }

    void OnPressEvt1(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state)
        {
            m_bDragState = false;
            StopAllCoroutines();
            StartCoroutine("OpenHeroDetail1");
        }

    }

    /// <summary>
    /// Polls every frame while pressed. After 0.3 seconds it opens details or an alert (nothing for
    /// a picture with no hero group) and stops; a release before then counts as a tap and plays the
    /// attack.
    /// </summary>
    IEnumerator OpenHeroDetail1()
    {
        float fStartTime = Time.time;

        while (m_bPressState)
        {
            if (UICamera.currentTouch != null)
            {
                // A drag that has started ends the coroutine with neither a detail window nor an
                // attack.
                if (UICamera.currentTouch.dragStarted)
                    yield break;
                
            }

            if (Time.time - fStartTime >= 0.3f)
            {
                if (m_GroupData == null)
                    yield break;
                if (GData.PlayerParams.IsLogHeroPicID(m_GroupData.uSDPicID))
                {
                    // The preview uses a level-1 record built from the hero table, and any open
                    // detail window is destroyed before the new one is created.
                    TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA dbdata = CreateFakeHero(m_GroupData.uHeroXID);
                    if (HeroDetailWnd.m_Self != null)
                    {
                        HeroDetailWnd.DestroyWnd();
                    }
                    HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350),
                        dbdata, true, true, true);
                }
                else
                {
                    // The localized string 5819 is formatted with the hero name.
                    AlertWnd AlertWnd = AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1200), 
                        string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5819), m_HeroData.pName), null);
                    
                }
                
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

        // Reached only after a release or a drag: the loop ends when m_bPressState turns false,
        // and a drag sets m_bDragState so no attack plays.
        if(!m_bDragState)
            Atk(m_PicAtkBtn.gameObject);
        yield break;
    }

    void Atk(GameObject Obj)
    {
        if (m_Ani == null)
            return;
        if (bShowAtk)
            return;
        bShowAtk = true;
        // The attack plays once without looping, and its end callback Atk2 plays it a second time
        // before KeepWait restores the looping standby.
        m_Ani.loop = false;
        m_Ani.namePrefix = m_GroupData.uSDPicID + GetAtkName;
        m_Ani.Reset();
        m_Ani.mEndCallBack = Atk2;
        m_Ani.enabled = true;
    }

    void Atk2()
    {
        m_Ani.Reset();
        m_Ani.mEndCallBack = KeepWait;
        m_Ani.enabled = true;
    }

    void KeepWait()
    {
        // Clearing the callback and bShowAtk here is what lets the next tap start a new attack.
        m_Ani.loop = true;
        m_Ani.namePrefix = m_GroupData.uSDPicID + GetWaitName;
        m_Ani.Reset();
        m_Ani.enabled = true;
        m_Ani.mEndCallBack = null;
        bShowAtk = false;
    }

    string GetAtkName
    {
        get
        {
            return "a-" + 0;
        }
    }

    string GetWaitName
    {
        get
        {
            return "w-" + 0;
        }
    }

    TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        // Returns null when uHeroID is not in the hero table.
        TELRELIN.GameData._HERODATA_ HeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(uHeroID);
        if (HeroData == null)
            return null;

        TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA RetData =
        new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA();
        // The record gets a fresh unique ID, level 1, zero experience and zero reinforcement; only
        // the weapon and armor IDs come from the hero table.
        RetData.lUniqID = TELRELIN.Utility.lUnique;
        RetData.nLevel = 1;
        RetData.lAccID = 0;
        RetData.lExp = 0;
        RetData.uFlag = 0;
        RetData.uXID = uHeroID;
        RetData.lDeleteTime = 0;
        RetData.uGP = 0;

        RetData.uWeapon = HeroData.uWeapon;
        RetData.uWReinHP = 0;
        RetData.uWReinATK = 0;
        RetData.uWReinDEF = 0;
        RetData.uWReinCRIT = 0;


        RetData.uArmor = HeroData.uArmor;
        RetData.uAReinHP = 0;
        RetData.uAReinATK = 0;
        RetData.uAReinDEF = 0;
        RetData.uAReinCRIT = 0;

        return RetData;
    }

    void SetPicActive(object obj)
    {
        UISprite Sprite = obj as UISprite;
        UISpriteAnimation SpriteAni = Sprite.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
            return;
        // The group is found again from the numeric object name written by SetPic. The animation
        // then runs at 8 frames per second with the prefix "w-", placed at the target sprite's x
        // with y = -nOffsetY - 68; for example, nOffsetY 12 gives y -80.
        TELRELIN.GameData._HEROGROUPDATA_ GroupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(Sprite.gameObject.name));
        SpriteAni.namePrefix = GroupData.uSDPicID + "w-";
        SpriteAni.framesPerSecond = 8;
        SpriteAni.transform.localPosition = new Vector3(SpriteAni.targetSprite.transform.localPosition.x, 
            -GroupData.nOffsetY - 68, 0);
        SpriteAni.loop = true;
        NGUITools.SetActive(SpriteAni.gameObject, true);
    }

}
