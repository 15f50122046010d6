/*
 * Plays the summon reveal for one to ten drawn heroes, then hands off to the new-hero and
 * hero-detail windows. Create destroys any previous instance and loads the prefab. It calls
 * SetParamBeforeStart before activation, so the new-hero list, the pending icon count and the
 * image preload already exist when Start runs. Start launches SetHeroBall, which lays out the
 * icons and, for several heroes, the clickable hero balls. It also launches PlayAnim, which waits
 * until every icon load has reported through AfterSetIcon or five seconds pass, then runs the
 * door, light and particle sequence. A single draw ends in the hero detail window and destruction,
 * either directly or through DoorAnim and NewHeroWnd; a multi draw moves the ball layers and stays
 * open so each ball can open its hero's detail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Linq;
public class DrawCardAnim : MonoBehaviour
{
    /// <summary>
    /// Most recently created instance; Create destroys the previous one's object before replacing
    /// it, so only one animation made through Create is alive at a time.
    /// </summary>
    public static DrawCardAnim self;

    public UISprite m_DoorBg_Light;
    public UISprite m_DoorBg_Dark;
    public UISprite m_DoorL;
    public UISprite m_DoorR;
    public GameObject m_Light1;
    public UISprite m_Light2;
    public UISprite m_Title;
    public GameObject m_Light3_1parent;
    public GameObject m_Light3_2parent;
    public UISprite[] m_Light3_1children;
    public ParticleSystem m_Particle;
    public UISprite m_CashBoxBg;
    public HeroBall[] m_HeroBalls;
    public UISprite m_Black2;
    public GameObject m_HeroBallBg;
    public GameObject m_HeroBallWnd;
    public GameObject m_HeroDetailParent;
    public GameObject m_HeroDetailSingle;
    public GameObject m_IconParent;
    public UISprite[] m_Icons;
    /// <summary>
    /// Invoked from OnDisable, so it fires whenever this object is disabled or destroyed, including
    /// through DestroyWnd.
    /// </summary>
    public DisableAnimWndFunc m_DisableAnimWndFunc;

    /// <summary>
    /// Set true in Start before PlayAnim begins; PlayAnim waits on it after the preparation wait.
    /// </summary>
    bool m_bStartAnim = false;
    /// <summary>
    /// Becomes true when m_nPrepareCount reaches zero in AfterSetIcon; PlayAnim also proceeds
    /// without it after five seconds.
    /// </summary>
    bool m_bPrepared = false;
    /// <summary>
    /// True for a single hero; chooses between the centred single icon and the ten-slot ball layout
    /// in every later step.
    /// </summary>
    bool m_bOnlyOne = false;
    /// <summary>
    /// Icon loads still outstanding; set to the hero count in SetParamBeforeStart and decremented
    /// by AfterSetIcon.
    /// </summary>
    int m_nPrepareCount;
    List<DB_HERO_DATA> m_HeroDBData = new List<DB_HERO_DATA>();

    /// <summary>
    /// Starting local positions of the ten icon slots inside m_IconParent, indexed like
    /// m_HeroDBData; even slots have negative x and odd slots positive x, matching the odd-slot
    /// mirroring in AfterSetIcon.
    /// </summary>
    Vector3[] IconLocPos1 = {
                               new Vector3(-25f,15f,-22f),
                               new Vector3(22f,18f,-21f),
                               new Vector3(-80f,32f,-20f),
                               new Vector3(73f,23f,-20f),
                               new Vector3(-30f,80f,-10f),
                               new Vector3(30f,75f,-11f),
                               new Vector3(-35f,-45f,-31f),
                               new Vector3(25f,-43f,-32f),
                               new Vector3(-70f,-33f,-30f),
                               new Vector3(77f,-30f,-30f)
                           };
    /// <summary>
    /// Spread-out positions for the multi draw; PlayAnim moves each icon by IconLocPos2[i] minus
    /// IconLocPos1[i], so slot 2 shifts by (-105, 14, 0) from where SetHeroBall placed it.
    /// </summary>
    Vector3[] IconLocPos2 = {
                               new Vector3(-60f, -14f, -22f),
                               new Vector3(60f, -14f, -21f),
                               new Vector3(-185f, 46f, -20f),
                               new Vector3(185f, 46f, -20f),
                               new Vector3(-60f, 166f, -10f),
                               new Vector3(60f, 166f, -11f),
                               new Vector3(-60f, -154f, -31f),
                               new Vector3(60f, -154f, -32f),
                               new Vector3(-185f, -94f, -30f),
                               new Vector3(180f, -94f, -30f)
                           };
    /// <summary>
    /// Hero ball positions in three columns at x -223, 0 and 223, holding three, four and three
    /// balls.
    /// </summary>
    Vector3[] HeroBallLocPos = {
                                  new Vector3(-223f,125f,0),
                                  new Vector3(-223f,-40f,0),
                                  new Vector3(-223f,-205f,0),
                                  new Vector3(0f,215f,0),
                                  new Vector3(0f,49f,0),
                                  new Vector3(0f,-117f,0),
                                  new Vector3(0f,-283f,0),
                                  new Vector3(223f,125f,0),
                                  new Vector3(223f,-40f,0),
                                  new Vector3(223f,-205f,0)
                              };
    /// <summary>
    /// The icon group grows from IconStartScale to IconStartScale plus IconAddScale, which ends at
    /// (1, 1, 1.75).
    /// </summary>
    Vector3 IconStartScale = new Vector3(0.25f, 0.25f, 1f);
    Vector3 IconAddScale = new Vector3(0.75f, 0.75f, 0.75f);

    /// <summary>
    /// Heroes to present in NewHeroWnd with the reason each counts as new, keyed by DB_HERO_DATA
    /// reference; a non-empty map routes PlayAnim through DoorAnim.
    /// </summary>
    private Dictionary<DB_HERO_DATA, NewHeroWnd.NewHeroType> m_ShowNewHeroList = new Dictionary<DB_HERO_DATA, NewHeroWnd.NewHeroType>();
    
    void Start()
    {
        m_bStartAnim = true;

        // Parks the icon group at z 2000 until PlayAnim moves it to its start position.
        m_IconParent.transform.localPosition = new Vector3(0, 0, 2000);
        m_DoorBg_Light.gameObject.SetActive(false);
        m_Black2.gameObject.SetActive(false);
        m_Light1.SetActive(false);
        m_Light2.gameObject.SetActive(false);
        m_Light3_1parent.gameObject.SetActive(false);
        m_Light3_2parent.gameObject.SetActive(false);
        m_Particle.gameObject.SetActive(false);

        // SetHeroBall never yields a value, so it runs to completion inside this call and the
        // icons are laid out before PlayAnim's first step.
        StartCoroutine("SetHeroBall");
        StartCoroutine("PlayAnim");
        
    }

    void OnDisable()
    {
        if(m_DisableAnimWndFunc != null)
            m_DisableAnimWndFunc();
    }

    public static DrawCardAnim Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA[] heroDbData, DisableAnimWndFunc onDisableFunc)
    {
        // Rejects null, empty or more than ten heroes, since the icon, position and ball tables
        // have ten slots; callers then get null.
        if (heroDbData == null || heroDbData.Length <= 0 || heroDbData.Length > 10)
            return null;

        if (self != null)
        {
            Destroy(self.gameObject);
        }

        DrawCardAnim wnd = GData.dataLoadManager.LoadObject("DrawCardAnim", "ResGUI/ShopWnd/").GetComponent<DrawCardAnim>();
        // The parameters are set before the object is activated, so Start, which reads m_bOnlyOne
        // and the hero list, only runs after them.
        wnd.SetParamBeforeStart(heroDbData);
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        wnd.m_DisableAnimWndFunc = onDisableFunc;
        self = wnd;

        // Swaps the title and cash-box sprites for a country-specific atlas; any country other
        // than the three checked uses the uiWordForTW set.
        if (GData.CheckCountry_CH())
        {
            wnd.m_Title.LoadAndSetIconExbyAtlas("Sommon_ch", "uiWordForCH");
            wnd.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_ch", "uiWordForCH");
        }
        else if (GData.CheckCountry_JP())
        {
            wnd.m_Title.LoadAndSetIconExbyAtlas("Sommon_JP", "uiWordForJP");
            wnd.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_JP", "uiWordForJP");
        }
        else if (GData.CheckCountry_TI())
        {
            wnd.m_Title.LoadAndSetIconExbyAtlas("Sommon_TI", "uiWordForTI");
            wnd.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox_TI", "uiWordForTI");
        }
        else
        {
            wnd.m_Title.LoadAndSetIconExbyAtlas("drawcardwnd_title", "uiWordForTW");
            wnd.m_CashBoxBg.LoadAndSetIconExbyAtlas("drawcard_anim_cashbox", "uiWordForTW");
        }
        
        return wnd;
    }
    public void SetParamBeforeStart(DB_HERO_DATA[] heroDbData)
    {
        m_HeroDBData = heroDbData.ToList();

        m_bOnlyOne = m_HeroDBData.Count == 1 ? true : false;

        m_ShowNewHeroList.Clear();
        foreach (DB_HERO_DATA heroData in m_HeroDBData)
        {
            // Heroes without a hero table entry are left out of the new-hero list but still count
            // towards m_nPrepareCount.
            _HERODATA_ xmlHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(heroData.uXID);
            if (xmlHeroData == null)
                continue;

            if ((!GData.CheckCountry_JP() && xmlHeroData.cRank > 3) ||  //四星以上的ALL New
                (GData.CheckCountry_JP() && xmlHeroData.cRank > 4))     // 五星以上的ALL New
            {
                // High-rank heroes are judged per drawn object, not deduplicated: an unseen
                // picture gives NoLogHero, and a seen one gives Rare only when the hero can be
                // both eaten and sold, otherwise nothing.
                if (!GData.PlayerParams.IsLogHeroPicID(xmlHeroData.uPicid))
                    m_ShowNewHeroList.Add(heroData, NewHeroWnd.NewHeroType.NoLogHero);
                else
                {
                    if (TELRELIN.GameData._HERODATA_.CanEat(heroData.uXID) == true && TELRELIN.GameData._HERODATA_.CanSell(heroData.uXID) == true)
                        m_ShowNewHeroList.Add(heroData, NewHeroWnd.NewHeroType.Rare);
                }
            }
            else    // 四星以下 (只前第一次且自己第一次拿到的顯示New英雄獲得提示)
            {
                bool bFoundPicID = false;

                // Low-rank heroes are deduplicated by uXID against everything already listed, so a
                // second copy in the same draw is skipped.
                foreach (var pair in m_ShowNewHeroList)
                {
                    if (pair.Key.uXID == heroData.uXID)
                    {
                        bFoundPicID = true;
                        break;
                    }
                }
                if (bFoundPicID)
                    continue;

                // Only a hero whose ID and picture are both unrecorded for the player qualifies.
                if (GData.PlayerParams.IsLogHero(heroData.uXID) == false && GData.PlayerParams.IsLogHeroPicID(xmlHeroData.uPicid) == false)
                {
                    // 有相同的PicID
                    if (m_ShowNewHeroList.Count > 0)
                    {
                        bool badd = false;
                        DB_HERO_DATA key = null;
                        // Finds the first listed hero sharing this picture ID: if it has equal or
                        // higher rank this hero is skipped, otherwise it is removed so this one
                        // replaces it. Drawing rank 2 then rank 3 of the same picture leaves only
                        // the rank 3 entry.
                        foreach (var pair in m_ShowNewHeroList)
                        {
                            _HERODATA_ Data = _GAMEDATA_<uint, _HERODATA_>.GetData(pair.Key.uXID);
                            if (Data.uPicid == xmlHeroData.uPicid)
                            {
                                if (Data.cRank >= xmlHeroData.cRank)
                                    badd = true;
                                else
                                    key = pair.Key;
                                break;
                            }
                        }
                        if (badd)
                            continue;

                        if (key != null)
                            m_ShowNewHeroList.Remove(key);
                    }

                    m_ShowNewHeroList.Add(heroData, NewHeroWnd.NewHeroType.NoLogHero);
                }
            }
        }

        // A hero whose icon never finishes loading keeps this count above zero, and PlayAnim then
        // starts only after its five-second limit.
        m_nPrepareCount = m_HeroDBData.Count;
        PreLoadRes();
    }
    /// <summary>
    /// Queues the pic and face resources once per distinct picture ID, so ten heroes sharing three
    /// pictures queue six loads; heroes missing from the table are skipped.
    /// </summary>
    void PreLoadRes()
    {
        if (m_HeroDBData == null || m_HeroDBData.Count <= 0)
            return;

        List<uint> picIDList = new List<uint>();
        foreach (DB_HERO_DATA heroDbData in m_HeroDBData)
        {
            _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDbData.uXID);
            if (herodata != null && !picIDList.Contains(herodata.uPicid))
                picIDList.Add(herodata.uPicid);
        }

        List<WWWResLoader.WWWRes> reslist = new List<WWWResLoader.WWWRes>();
        foreach (var picid in picIDList)
        {
            string strpicpath = "ResDATA/MERC/" + picid + "/pic";
            string strfacepath = "ResDATA/MERC/" + picid + "/face";
            reslist.Add(new WWWResLoader.WWWRes(strpicpath, strpicpath));
            reslist.Add(new WWWResLoader.WWWRes(strfacepath, strfacepath));
        }
        GData.wwwResLoader.LoadRes(reslist.ToArray(), false, null, null);
    }

    IEnumerator SetHeroBall()
    {
        
        // Single draw: the ball window is hidden, m_HeroBalls emptied, icon 0 is centred and
        // unrotated, and all other icons are hidden. A missing hero or group entry ends the layout
        // with icon 0 unloaded.
        if(m_bOnlyOne)
        {
            m_HeroBallWnd.SetActive(false);
            m_HeroBalls = new HeroBall[0];

            _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData[0].uXID);
            if (heroData == null)
                yield break;
            _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
            if (groupData == null)
                    yield break;
            for (int i = 0; i < m_Icons.Length; i++)
            {
                if (i == 0)
                {
                    // The awake flag picks the picture variant, and the slot index 0 is handed
                    // back to AfterSetIcon.
                    string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData[0].uXID, m_HeroDBData[0].IsAwakeSDSet()) + "w-00";
                    string SDPicPath = GData.PlayerParams.GetCharaPath(m_HeroDBData[0].uXID, m_HeroDBData[0].IsAwakeSDSet());
                    m_Icons[i].LoadAndSetIconExbyCharaSDPic(SDPicID, SDPicPath, AfterSetIcon, i);

                    m_Icons[i].transform.localPosition = new Vector3(0, 0, m_Icons[i].transform.localPosition.z);
                    m_Icons[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else
                {
                    m_Icons[i].gameObject.SetActive(false);
                }
                
            }
        }
        else
        {
            m_HeroBallWnd.SetActive(true);
            // Ten slots are always allocated; slots past the hero count keep a null ball and an
            // empty sprite, and a hero without table data also leaves its ball null and its icon
            // unloaded.
            m_HeroBalls = new HeroBall[10];
            for (int i = 0; i < m_HeroBalls.Length; i++)
            {
                if (i >= m_HeroDBData.Count)
                {
                    m_Icons[i].spriteName = string.Empty;
                    continue;
                }

                ProtoHero PHero = new ProtoHero(m_HeroDBData[i]);
                if (PHero.XmlData == null)
                    continue;
                string SDPicID = GData.PlayerParams.GetCharaSDPicID(PHero.uXID, PHero.bAwakeSDSet) + "w-00";
                string SDPicPath = GData.PlayerParams.GetCharaPath(PHero.uXID, PHero.bAwakeSDSet);
                m_Icons[i].LoadAndSetIconExbyCharaSDPic(SDPicID, SDPicPath, AfterSetIcon, i);
                // Each icon starts at its IconLocPos1 slot, lowered by 30 plus the group's
                // nOffsetY.
                m_Icons[i].transform.localPosition = IconLocPos1[i] + new Vector3(0, -30f - PHero.GroupData.nOffsetY, 0); ;
                m_HeroBalls[i] = HeroBall.Create(m_HeroBallWnd.transform, HeroBallLocPos[i], m_HeroDBData[i].lUniqID,true);
                // The button name is the two-digit slot index, "00" to "09", which
                // UpdateHeroDetail(GameObject) parses back into an index into m_HeroDBData.
                m_HeroBalls[i].m_HeroBallBtn.name = string.Format("{0:00}", i);
                m_HeroBalls[i].m_ClickEvt = UpdateHeroDetail;
            }
        }
    }

    /// <summary>
    /// Called once per finished icon load, with the slot index as a boxed int.
    /// </summary>
    void AfterSetIcon(object obj)
    {
        int num = (int)obj;
        // Odd slots sit on the positive-x side and get their x scale negated to mirror them; a
        // second call for the same slot would undo the flip.
        if (num % 2 != 0)
        {
            m_Icons[num].transform.localScale = new Vector3(-1 * m_Icons[num].transform.localScale.x, m_Icons[num].transform.localScale.y, m_Icons[num].transform.localScale.z);
        }
        // Once every expected icon has reported, PlayAnim's preparation wait ends; a count of 3
        // needs three callbacks.
        m_nPrepareCount--;
        if (m_nPrepareCount <= 0)
            m_bPrepared = true;
    }

    IEnumerator PlayAnim()
    {
        float fStartPrepareTime = Time.time;
        // Waits for all icons or five seconds, whichever comes first, checking at the end of each
        // frame.
        while (m_bPrepared == false && fStartPrepareTime + 5f > Time.time)
            yield return new WaitForEndOfFrame();

        while (m_bStartAnim == false)
            yield return new WaitForEndOfFrame();
        
        m_DoorBg_Light.gameObject.SetActive(true);
        m_DoorBg_Dark.gameObject.SetActive(true);

        float fStartTime = Time.time;
        float fPlayTime = 0.4f;
        
        // Doors open over 0.4 s: the left one moves 120 left, the right one 120 right, and the
        // light backdrop fades in from alpha 0 to its current colour. The same tweens are later
        // played backwards.
        TweenPosition doorL_TP = m_DoorL.gameObject.AddComponent<TweenPosition>();
        doorL_TP.from = m_DoorL.transform.localPosition;
        doorL_TP.to = doorL_TP.from - new Vector3(120f, 0, 0);
        doorL_TP.duration = 0.4f;

        TweenPosition doorR_TP = m_DoorR.gameObject.AddComponent<TweenPosition>();
        doorR_TP.from = m_DoorR.transform.localPosition;
        doorR_TP.to = doorR_TP.from + new Vector3(120f, 0, 0);
        doorR_TP.duration = 0.4f;

        TweenColor doorBgLight_TC = m_DoorBg_Light.gameObject.AddComponent<TweenColor>();
        doorBgLight_TC.from = new Color(doorBgLight_TC.color.r,doorBgLight_TC.color.g,doorBgLight_TC.color.b,0);
        doorBgLight_TC.to = doorBgLight_TC.color;
        doorBgLight_TC.duration = 0.4f;

        yield return new WaitForSeconds(0.4f);

        m_Light2.gameObject.SetActive(true);
        // Light2 pops from half to full scale in 0.1 s, then turns 36 degrees over 0.4 s and hides
        // itself through SetLight2Inactive.
        TweenScale light2_TS = m_Light2.gameObject.AddComponent<TweenScale>();
        light2_TS.from = light2_TS.transform.localScale * 0.5f;
        light2_TS.to = light2_TS.transform.localScale;
        light2_TS.duration = 0.1f;
        TweenRotation light2_TR = m_Light2.gameObject.AddComponent<TweenRotation>();
        light2_TR.from = Vector3.zero;
        light2_TR.to = new Vector3(0, 0, -36f);
        light2_TR.duration = 0.4f;
        light2_TR.delay = 0.1f;
        light2_TR.callWhenFinished = "SetLight2Inactive";
        light2_TR.eventReceiver = gameObject;

        yield return new WaitForSeconds(0.2f);
        
        m_Light1.SetActive(true);
        yield return new WaitForEndOfFrame();
        
        // Light1 grows fivefold once over 1.5 s and then hides through SetLight1Inactive.
        TweenScale light1_TS = m_Light1.gameObject.AddComponent<TweenScale>();
        light1_TS.from = new Vector3(1, 1, 1);
        light1_TS.to = new Vector3(5, 5, 5);
        light1_TS.duration = 1.5f;
        light1_TS.style = UITweener.Style.Once;
        light1_TS.callWhenFinished = "SetLight1Inactive";
        light1_TS.eventReceiver = gameObject;

        yield return new WaitForSeconds(0.1f);

        // The icon group gets its start scale and position here; both rise loops below animate
        // from these same values.
        m_IconParent.transform.localScale = new Vector3(0.25f, 0.25f, 1f);

        m_IconParent.transform.localPosition = new Vector3(0, -170, -50);

        // Particles are parented beside m_Light3_1parent and placed at its world position; 1000c
        // below sits 100 units further along negative z.
        ParticleEmitter particleLight = GData.dataLoadManager.LoadEx("ResData/SKILL/PIC", "1000d", false).GetComponent<ParticleEmitter>();
        ParticleScaler.AddParticleScaler(particleLight.gameObject);

        particleLight.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        particleLight.transform.parent = m_Light3_1parent.transform.parent;
        particleLight.transform.position = m_Light3_1parent.transform.position;
        particleLight.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        // Playing backwards returns each tween to its from value, closing the doors and fading the
        // light backdrop out.
        doorL_TP.Play(false);
        doorR_TP.Play(false);

        doorBgLight_TC.Play(false);

        ParticleEmitter particle01 = GData.dataLoadManager.LoadEx("ResData/SKILL/PIC", "1000c", false).GetComponent<ParticleEmitter>();
        ParticleScaler.AddParticleScaler(particle01.gameObject);

        particle01.transform.parent = m_Light3_1parent.transform.parent;
        particle01.transform.position = m_Light3_1parent.transform.position + new Vector3(0, 0, -100);
        particle01.gameObject.SetActive(true);


        if (m_bOnlyOne)
        {

            GData.soundManager.PlaySound("unit_sommon", "ResDATA/SOUND");
            fStartTime = Time.time;
            fPlayTime = 0.3f;
            // Ease-out over 0.3 s with tt = sin(pi/2 * t): at t = 0.5, tt is about 0.707, so the
            // group is at y -134.6 and scale about 0.78. The scale is set to its end value
            // afterwards because the last frame stops before t reaches 1.
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                float tt = Mathf.Sin((float)(Math.PI / 2) * t);

                m_IconParent.transform.localPosition = new Vector3(0, -170f, -50f) + new Vector3(0, 50, 0) * tt;
                m_IconParent.transform.localScale = IconStartScale + IconAddScale * tt;

                yield return null;
            }
            m_IconParent.transform.localScale = IconStartScale + IconAddScale;

            yield return new WaitForSeconds(1f);
            // With new heroes, DoorAnim closes at z -1450 and OpenNewHeroWnd continues the flow;
            // otherwise the detail window opens with voice and this window is destroyed at once.
            if (m_ShowNewHeroList.Count > 0)
            {
                GeneralWnd<DoorAnim>.Create("DoorAnim", "ResGUI/CommonWnd/", false);
                GeneralWnd<DoorAnim>.m_Self.m_EndCallBack = OpenNewHeroWnd;
                GeneralWnd<DoorAnim>.m_Self.transform.parent = MainScreen.self.transform.parent;
                GeneralWnd<DoorAnim>.m_Self.transform.localPosition = new Vector3(0, 0, -1450f);
                NGUITools.SetActive(GeneralWnd<DoorAnim>.m_Self.gameObject, true);
                GeneralWnd<DoorAnim>.m_Self.CloseDoor();
            }
            else
            {
                UpdateHeroDetail(0, true);
                DestroyWnd(null);
            }
            
        }
        else
        {
            GData.soundManager.PlaySound("unit_sommon10", "ResDATA/SOUND");
            // The 1000c particle is doubled, and all ten icons, empty slots included, tween to the
            // spread layout in 0.2 s.
            particle01.transform.localScale = new Vector3(2, 2, 2);
            for (int i = 0; i < m_Icons.Length; i++)
            {
                TweenPosition icon_TP = m_Icons[i].gameObject.AddComponent<TweenPosition>();
                icon_TP.from = m_Icons[i].transform.localPosition;
                icon_TP.to = m_Icons[i].transform.localPosition + IconLocPos2[i] - IconLocPos1[i];
                icon_TP.duration = 0.2f;
            }

            fStartTime = Time.time;
            fPlayTime = 0.2f;
            // Same ease-out as the single draw, compressed into 0.2 s.
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                float tt = Mathf.Sin((float)(Math.PI / 2) * t);

                m_IconParent.transform.localPosition = new Vector3(0, -170f, -50f) + new Vector3(0, 50, 0) * tt;
                m_IconParent.transform.localScale = IconStartScale + IconAddScale * tt;

                yield return new WaitForEndOfFrame();
            }
            m_IconParent.transform.localScale = IconStartScale + IconAddScale;

            yield return new WaitForSeconds(1f);

            // Unlike the single draw, this branch keeps going after starting DoorAnim: it dims the
            // screen, fades in the particle, fades out the title and icons, moves the ball layers
            // and shows the back keys, and leaves this window alive.
            if (m_ShowNewHeroList.Count > 0)
            {
                GeneralWnd<DoorAnim>.Create("DoorAnim", "ResGUI/CommonWnd/", false);
                GeneralWnd<DoorAnim>.m_Self.m_EndCallBack = OpenNewHeroWnd;
                GeneralWnd<DoorAnim>.m_Self.transform.parent = MainScreen.self.transform.parent;
                GeneralWnd<DoorAnim>.m_Self.transform.localPosition = new Vector3(0, 0, -1450f);
                NGUITools.SetActive(GeneralWnd<DoorAnim>.m_Self.gameObject, true);
                GeneralWnd<DoorAnim>.m_Self.CloseDoor();
            }

            m_Black2.gameObject.SetActive(true);
            TweenAlpha black2_TA = m_Black2.gameObject.AddComponent<TweenAlpha>();
            black2_TA.from = 0;
            black2_TA.to = 0.5f;
            black2_TA.duration = 0.4f;
            black2_TA.delay = 0.5f;

            m_Particle.gameObject.SetActive(true);
            TweenAlpha particle_TA = m_Particle.gameObject.AddComponent<TweenAlpha>();
            particle_TA.from = 0;
            particle_TA.to = 1f;
            particle_TA.duration = 0.4f;
            particle_TA.delay = 0.5f;

            TweenAlpha title_TA = m_Title.gameObject.AddComponent<TweenAlpha>();
            title_TA.from = 1f;
            title_TA.to = 0f;
            title_TA.duration = 0.25f;

            for (int i = 0; i < m_Icons.Length; i++)
            {
                TweenAlpha icon_TA = m_Icons[i].gameObject.AddComponent<TweenAlpha>();
                icon_TA.from = 1f;
                icon_TA.to = 0f;
                icon_TA.duration = 0.25f;
            }

            // Both ball layers move from x 0 to x -1000; the window layer starts 0.05 s later.
            TweenPosition heroballBg_TP = m_HeroBallBg.gameObject.AddComponent<TweenPosition>();
            heroballBg_TP.from = new Vector3(0, 0, -1);
            heroballBg_TP.to = new Vector3(-1000f, 0, -1);
            heroballBg_TP.duration = 0.3f;

            TweenPosition heroballWnd_TP = m_HeroBallWnd.gameObject.AddComponent<TweenPosition>();
            heroballWnd_TP.from = new Vector3(0, 0, -5);
            heroballWnd_TP.to = new Vector3(-1000f, 0, -5);
            heroballWnd_TP.duration = 0.3f;
            heroballWnd_TP.delay = 0.05f;

            MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Click handler for hero balls; when the name does not parse, int.TryParse sets num to 0, not
    /// -1.
    /// </summary>
    void UpdateHeroDetail(GameObject go)
    {
        int num = -1;
        int.TryParse(go.name, out num);
        UpdateHeroDetail(num);
    }
    /// <summary>
    /// Opens HeroDetailWnd at z -1000 under MainScreen's parent; nNum must be below the hero count,
    /// and bVoice is passed on, with CallBackOnlyOne passing false.
    /// </summary>
    void UpdateHeroDetail(int nNum, bool bVoice = true)   // 0 ~ 9
    {
        if (nNum < 0)
            return;
        HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0,-1000), m_HeroDBData[nNum], true, bVoice);
    }

    void SetLight2Inactive()
    {
        m_Light2.gameObject.SetActive(false);
    }

    void SetLight1Inactive()
    {
        m_Light1.SetActive(false);
    }

    /// <summary>
    /// Stops this object's coroutines, shows MainScreen and destroys the window, which triggers
    /// OnDisable and m_DisableAnimWndFunc; DrawCardWnd_New then opens its gift window if it exists.
    /// </summary>
    void DestroyWnd(GameObject go)
    {
        StopAllCoroutines();
        MainScreen.self.gameObject.SetActive(true);
        Destroy(gameObject);
        if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
            GeneralWnd<DrawCardWnd_New>.m_Self.OpenDrawCardGiftWnd();
    }

    /// <summary>
    /// DoorAnim's end callback: waits a frame, builds NewHeroWnd with the new-hero list and the end
    /// callback for single or multi draws, and hides MainScreen a frame later. It then waits until
    /// NewHeroWnd is ready before opening the door and starting its animation.
    /// </summary>
    IEnumerator OpenNewHeroWnd()
    {
        yield return null;
        GeneralWnd<NewHeroWnd>.Create("NewHeroWnd", "ResGUI/HeroWnd");
        GeneralWnd<NewHeroWnd>.m_Self.transform.parent = MainScreen.self.transform.parent;
        GeneralWnd<NewHeroWnd>.m_Self.transform.localPosition = Vector3.zero;
        if (m_bOnlyOne)
        {
            GeneralWnd<NewHeroWnd>.m_Self.SetData(m_ShowNewHeroList);
            GeneralWnd<NewHeroWnd>.m_Self.m_EndCallBack = CallBackOnlyOne;
        }
        else
        {
            GeneralWnd<NewHeroWnd>.m_Self.SetData(m_ShowNewHeroList);
            GeneralWnd<NewHeroWnd>.m_Self.m_EndCallBack = CallBackAll;
        }

        NGUITools.SetActive(GeneralWnd<NewHeroWnd>.m_Self.gameObject, true);

        yield return null;
        MainScreen.self.gameObject.SetActive(false);

        while (!GeneralWnd<NewHeroWnd>.m_Self.IsPrepareOK())
            yield return null;
        if (GeneralWnd<DoorAnim>.m_Self != null)
            GeneralWnd<DoorAnim>.m_Self.OpenDoor();

        GeneralWnd<NewHeroWnd>.m_Self.StartAnim();
    }

    /// <summary>
    /// After NewHeroWnd ends for a single draw, the detail opens without voice and this window
    /// closes.
    /// </summary>
    void CallBackOnlyOne()
    {
        UpdateHeroDetail(0, false);
        DestroyWnd(null);
    }
    void CallBackAll()
    {
        MainScreen.self.gameObject.SetActive(true);
    }

    public delegate void DisableAnimWndFunc();
}
