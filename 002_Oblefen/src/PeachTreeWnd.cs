/*
 * Drives a peach tree window: its buttons post water, harvest and event packets, and the Show
 * methods replay each result as an animation before refreshing labels and buttons from
 * GData.PlayerParams.m_PeachClientData. A character sprite loops resting frames in HeroRuning;
 * after fIdleCheck seconds with no interaction, Update starts GirlRuning, which wanders until a
 * press brings it back to the centre through HeroRuning. When the client data flags a bad-guy or
 * robber event, StartEvent shows four intruders and leaves Sacrifice as the only working button
 * until ShowEventAni and ReSetData close the event. The flags bAnim, bWatering, bEventing,
 * bIdleIng and bTalking are shared by all of these paths. Every animation is a coroutine on this
 * component, so many paths call StopAllCoroutines before starting their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using Oblefen.Tasks;
using UnityEngine;

public class PeachTreeWnd : GeneralWnd<PeachTreeWnd> {
    public GameObject m_ParticleScaler;
    public bool m_bShow;
    public GameObject m_PeachGirlObj;
    public UISpriteAnimation m_AnimObj;
    public UILabel m_TreeGrowth;
    public UILabel m_Maturity;
    public UILabel m_TreeStatus;
    public UILabel m_TreeLevel;
    public UISprite m_WaterBtn;
    public UILabel m_SprinklerNum;
    public UISprite m_SacrificeBtn;
    public UILabel m_WeaponNum;
    public UISprite m_GetPeachBtn;
    public UISprite m_IdleCover;
    public GameObject m_TalkBtn;
    public UISprite m_TalkField;
    public UILabel m_TalkText;
    public GameObject[] m_GuyPosition;
    public GameObject[] m_BadGuy;
    public GameObject[] m_BGs;
    public UISprite[] m_BadGuyPic;
    public GameObject m_Water;
    public GameObject[] m_Shine;
    /// <summary>
    /// Time of the last interaction; Update starts idle wandering once Time.time passes Idletime +
    /// fIdleCheck, so with the default of 5 a click at t=10 delays idling until t=15.
    /// </summary>
    public float Idletime;
    public float fIdleCheck = 5f;
    /// <summary>
    /// Level found by looking up the fertilize count in the peach tree exp table; it picks the
    /// lv&lt;N&gt; atlas folder for every sprite load and the number of unlocked backgrounds.
    /// </summary>
    private int Girllv {
        get {
            return _EXPDATA_.g_VIPPeachTreeExp.FindLevel(GData.PlayerParams.m_PeachClientData.uFertilizeTime);
        }
    }

    /// <summary>
    /// True from the moment Update starts idle wandering until HeroRuning has walked the sprite
    /// back; it gates press handling and the walk-back.
    /// </summary>
    private bool bIdleIng;

    /// <summary>
    /// Set by both the water and harvest requests and cleared at the end of ShowWaterAni; while
    /// set, Update never starts idling.
    /// </summary>
    private bool bWatering;

    /// <summary>
    /// Set only by ShowGetItem so that ShowWaterAni ends with an item reward alert.
    /// </summary>
    private bool bGetItem;

    /// <summary>
    /// Keeps a second speech bubble from starting while ShowTalkText still shows one.
    /// </summary>
    private bool bTalking;

    /// <summary>
    /// True from StartEvent until ReSetData; it blocks idling and flips which buttons UpdateBtn
    /// enables.
    /// </summary>
    private bool bEventing;

    /// <summary>
    /// True while ShowWaterAni or ShowEventAni plays; the click handlers return early while it is
    /// set.
    /// </summary>
    private bool bAnim;

    /// <summary>
    /// Event id saved by StartEvent and sent back unchanged in every event packet.
    /// </summary>
    private uint nEventType;

    /// <summary>
    /// Remembers which event (1 or 2) StartEvent set up, so ShowEventAni can pick the matching
    /// reward note text.
    /// </summary>
    private int nflag;

    /// <summary>
    /// Item id from the last harvest or event reply, looked up in item data when the animation
    /// ends; ReSetData sets it back to 0.
    /// </summary>
    private uint uItemID;

    /// <summary>
    /// Counts bad guys kicked away; the fourth kick sends the event packet and sets it back to 0.
    /// </summary>
    public int nKickBadGuy;

    /// <summary>
    /// Hero group ids for the four bad guy slots: row 0 for event 1 (bad guy), row 1 for event 2
    /// (robber); column i belongs to m_BadGuyPic[i].
    /// </summary>
    private int[,] nEventPic = new int[,] {
        { 100011,100011,100011,100011 },
        { 11008,11009,11010,11011 }
    };

    /// <summary>
    /// Five horizontal ranges {min, max}, paired by row with nYRange; ShowWaterAni places each
    /// harvest shine inside one of these regions.
    /// </summary>
    private int[,] nXRange = new int[,] {
        { -240,-200 },
        { -140,-100 },
        { -20,20 },
        { 100,140 },
        { 200,240 }
    };

    /// <summary>
    /// Vertical ranges matching nXRange row by row, so row 2 is the centre region at x -20..20, y
    /// 180..220.
    /// </summary>
    private int[,] nYRange = new int[,] {
        { 40,80 },
        { 120,160 },
        { 180,220 },
        { 120,160 },
        { 40,80 }
    };

    /// <summary>
    /// Wires the buttons and the character sprite to their handlers and hides every effect object;
    /// the loops assume at least four bad guys and five shine objects.
    /// </summary>
    void Start() {
        UIEventListener.Get(m_WaterBtn.gameObject).onClick = this.ClickOnWater;
        UIEventListener.Get(m_SacrificeBtn.gameObject).onClick = this.ClickOnSacrifice;
        UIEventListener.Get(m_GetPeachBtn.gameObject).onClick = this.ClickOnGetItem;
        UIEventListener.Get(m_TalkBtn).onClick = this.ClickOnTalkBtn;
        UIEventListener.Get(m_PeachGirlObj).onClick = this.ClickOnTalkBtn;
        m_Water.gameObject.SetActive(false);

        for (int i = 0; i < 4; i++) {
            m_BadGuy[i].SetActive(false);
        }

        for (int i = 0; i < 5; i++) {
            m_Shine[i].gameObject.SetActive(false);
        }

        foreach (var obj in m_BGs) {
            obj.SetActive(false);
        }

        m_IdleCover.gameObject.SetActive(false);
        m_TalkField.gameObject.SetActive(false);
        m_TalkText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Ignored while an animation plays; otherwise asks for confirmation first, and only GetWater
    /// sends the request.
    /// </summary>
    public void ClickOnWater(GameObject go) {
        if (bAnim)
            return;
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1450),
            _STRINGDATA_.GetString(9531), GetWater, null);
    }
    /// <summary>
    /// Posts the water request and starts the busy state; bWatering keeps Update from idling until
    /// ShowWaterAni clears it, and any open speech bubble is hidden.
    /// </summary>
    private void GetWater() {
        C2M_PeachTreeGetWater transferParam = new C2M_PeachTreeGetWater();
        NetworkTask.PostPacket(transferParam);
        bWatering = true;
        Idletime = Time.time;
        m_TalkField.gameObject.SetActive(false);
        m_TalkText.gameObject.SetActive(false);
        bTalking = false;
    }
    /// <summary>
    /// Sends the harvest request at once, with no confirmation, and enters the same busy state as
    /// GetWater, which ShowWaterAni later ends.
    /// </summary>
    public void ClickOnGetItem(GameObject go) {
        if (bAnim)
            return;
        C2M_PeachTreeGetItem transferParam = new C2M_PeachTreeGetItem();
        NetworkTask.PostPacket(transferParam);
        bWatering = true;
        Idletime = Time.time;
        m_TalkField.gameObject.SetActive(false);
        m_TalkText.gameObject.SetActive(false);
        bTalking = false;
    }
    public void ClickOnSacrifice(GameObject go) {
        if (bAnim)
            return;
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1450),
            _STRINGDATA_.GetString(9532), Sacrifice, null);
    }
    /// <summary>
    /// Sends the event id that StartEvent stored; before any event has started this is 0.
    /// </summary>
    public void Sacrifice() {
        NetworkTask.PostPacket(new C2M_PeachTreeEvent { nEventType = (int)nEventType });
    }

    /// <summary>
    /// Sends the event packet, then resets all four bad guys: the -900 degree turn undoes
    /// KickBadGuyAni's 30 frames × 30 degrees, and each position holder goes back to the origin.
    /// </summary>
    public void ClickOnKickBadGuy(GameObject go) {
        NetworkTask.PostPacket(new C2M_PeachTreeEvent { nEventType = (int)nEventType });
        for (int lv = 0; lv < 4; ++lv) {
            m_BadGuy[lv].transform.Rotate(new Vector3(0, 0, 1), -900);
            m_BadGuy[lv].SetActive(false);
            m_GuyPosition[lv].transform.localPosition = new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Only while idling: replaces the wandering coroutine with HeroRuning, which walks the sprite
    /// back before resting.
    /// </summary>
    public void ClickOnChangeGirl(GameObject go) {
        if (bIdleIng){
            this.StopAllCoroutines();
            this.StartCoroutine(HeroRuning());
        }
    }

    /// <summary>
    /// Starts the kick animation for the slot whose object was clicked, found by its position in
    /// m_BadGuy.
    /// </summary>
    private void ClickOnGuy(GameObject go) {
        this.StartCoroutine(KickBadGuyAni(Array.IndexOf(m_BadGuy, go)));
    }

    /// <summary>
    /// Flings one bad guy off screen over 30 frames, 20 units per frame on each axis (600 in all)
    /// in a direction set by slot: 0 up-left, 1 up-right, 2 down-right, 3 down-left, while spinning
    /// it 30 degrees per frame.
    /// </summary>
    private IEnumerator KickBadGuyAni(int lv) {
        int counter = 0;
        GData.soundManager.PlaySound("battle_fallout01", "ResDATA/SOUND");
        while (counter < 30) {
            if (lv == 0)
                m_GuyPosition[lv].transform.Translate(-20, 20, 0);
            else if (lv == 1)
                m_GuyPosition[lv].transform.Translate(20, 20, 0);
            else if (lv == 2)
                m_GuyPosition[lv].transform.Translate(20, -20, 0);
            else if (lv == 3)
                m_GuyPosition[lv].transform.Translate(-20, -20, 0);

            m_BadGuy[lv].transform.Rotate(new Vector3(0, 0, 1), 30);
            counter++;

            yield return new WaitForEndOfFrame();
        }

        nKickBadGuy++;

        // Only once all four are gone does the event packet go out through ClickOnKickBadGuy.
        if (nKickBadGuy == 4) {
            nKickBadGuy = 0;
            ClickOnKickBadGuy(null);
        }
    }

    /// <summary>
    /// Speech is blocked while a bubble is up or an animation plays; talking also resets the idle
    /// timer.
    /// </summary>
    public void ClickOnTalkBtn(GameObject go) {
        if (bTalking || bAnim)
            return;

        bTalking = true;

        this.StartCoroutine(ShowTalkText());
        Idletime = Time.time;
    }

    public void ClickOnTipBtn(GameObject go) {
        if (bTalking)
            return;

        bTalking = true;

        this.StartCoroutine(ShowTalkText(9517));
        Idletime = Time.time;
    }

    /// <summary>
    /// With the default strNum of 0 it shows a random line whose id is 9510 plus a value drawn for
    /// the range 1 to 10; any other strNum is shown as given. The bubble stays for two seconds,
    /// then bTalking clears.
    /// </summary>
    IEnumerator ShowTalkText(uint strNum = 0) {

        if (strNum == 0) {

            int uRandon = Utility.GetRandomInt(1, 10);

            m_TalkText.text = _STRINGDATA_.GetString( (uint)(9510 + uRandon) );
        }
        else {
            m_TalkText.text = _STRINGDATA_.GetString(strNum);
        }

        m_TalkField.gameObject.SetActive(true);
        m_TalkText.gameObject.SetActive(true);

        yield return new WaitForSeconds(2);

        m_TalkField.gameObject.SetActive(false);
        m_TalkText.gameObject.SetActive(false);
        bTalking = false;
    }

    /// <summary>
    /// Press handler set only while wandering: pressing freezes the sprite by stopping its
    /// coroutine and showing the looping f- frames, and releasing sends it home through
    /// ClickOnChangeGirl.
    /// </summary>
    private void OnPressEvt(GameObject go, bool state) {
        if (!bIdleIng) {
            return;
        }
        if (state) {
            this.StopAllCoroutines();
            m_PeachGirlObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
            m_AnimObj.targetSprite.LoadAndSetIconEx("f-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
            m_AnimObj.namePrefix = "f-";
            m_AnimObj.loop = true;
            m_AnimObj.Reset();
            m_PeachGirlObj.transform.Translate(0, 0, 0);
        }
        else {

            ClickOnChangeGirl(null);
        }
    }

    void Update() {

        // Idling starts once, because bIdleIng is set before StartIdleWalk; it is not set again
        // until HeroRuning clears it after the walk-back.
        if (!bIdleIng && !bWatering && !bEventing && Time.time > Idletime + fIdleCheck) {
            bIdleIng = true;
            StartIdleWalk();
        }
    }
    /// <summary>
    /// Stops whatever animation is running, resting loop included, before wandering begins.
    /// </summary>
    public void StartIdleWalk() {
        this.StopAllCoroutines();
        this.StartCoroutine(GirlRuning());
    }

    /// <summary>
    /// Covers the window to block input, refreshes labels from the current client data, switches
    /// the sprite to the d- frames and plays the watering effect; ShowWaterAni removes the cover
    /// when it ends.
    /// </summary>
    public void ShowTreeWater() {
        m_IdleCover.gameObject.SetActive(true);
        this.StopAllCoroutines();
        UpdateData();
        m_AnimObj.targetSprite.LoadAndSetIconEx("d-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
        m_AnimObj.namePrefix = "d-";
        m_AnimObj.Reset();
        this.StartCoroutine(ShowWaterAni(1));
    }
    /// <summary>
    /// Loads the reply's client data before UpdateData so the labels show the state after the
    /// harvest; the item id and bGetItem are kept for the reward alert at the end of ShowWaterAni.
    /// </summary>
    public void ShowGetItem(M2C_PeachTreeGetItem recvparam) {
        m_IdleCover.gameObject.SetActive(true);
        this.StopAllCoroutines();
        bGetItem = true;
        GData.PlayerParams.LoadPeachClientData(recvparam.PeachClientData);
        UpdateData();
        m_AnimObj.targetSprite.LoadAndSetIconEx("d-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
        m_AnimObj.namePrefix = "d-";
        m_AnimObj.Reset();
        uItemID = recvparam.uItemID;
        this.StartCoroutine(ShowWaterAni(2));
    }
    /// <summary>
    /// A reply without client data returns here with the cover shown and all coroutines stopped.
    /// uItemID is set after StartCoroutine, but ShowEventAni runs only up to its first yield right
    /// away, and both of its branches yield before reading uItemID.
    /// </summary>
    public void ShowEvent(M2C_PeachTreeEvent recvparam) {
        m_IdleCover.gameObject.SetActive(true);
        this.StopAllCoroutines();

        if (recvparam.PeachClientData == null)
            return;

        GData.PlayerParams.m_PeachClientData = recvparam.PeachClientData;
        UpdateData();
        m_AnimObj.targetSprite.LoadAndSetIconEx("d-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
        m_AnimObj.namePrefix = "d-";
        m_AnimObj.Reset();
        this.StartCoroutine(ShowEventAni());
        uItemID = recvparam.uItemID;
    }
    /// <summary>
    /// Enters the event state: bEventing is set before UpdateBtn so that only Sacrifice stays
    /// enabled. Ids 1 and 2 each fill the four slots from their own row of nEventPic, set their
    /// status and alert texts and cover the window; any other id only sets the flags.
    /// </summary>
    public void StartEvent(uint id) {
        bEventing = true;
        UpdateBtn();
        m_TalkBtn.SetActive(false);

        nEventType = id;
        if (id == 1)
        {
            nflag = 1;
            for (int i = 0; i < m_BadGuyPic.Length; i++)
            {
                _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData((uint)nEventPic[0,i]);
                string sdPicPath = heroGroupData.uSDPicID + "a-00";
                m_BadGuyPic[i].LoadAndSetIconExbyCharaSDPic(sdPicPath, heroGroupData.pPicPath);
                m_BadGuy[i].SetActive(true);
            }
            m_TreeStatus.text = string.Format(_STRINGDATA_.GetString(9504));
            m_AnimObj.targetSprite.LoadAndSetIconEx("e-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);

            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9521));
            m_IdleCover.gameObject.SetActive(true);
        }
        if (id == 2)
        {
            nflag = 2;
            for (int i = 0; i < m_BadGuyPic.Length; i++)
            {
                _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData((uint)nEventPic[1, i]);
                string sdPicPath = heroGroupData.uSDPicID + "a-00";
                m_BadGuyPic[i].LoadAndSetIconExbyCharaSDPic(sdPicPath, heroGroupData.pPicPath);
                m_BadGuy[i].SetActive(true);
            }
            m_TreeStatus.text = string.Format(_STRINGDATA_.GetString(9505));
            m_AnimObj.targetSprite.LoadAndSetIconEx("e-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);        

            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9523));
            m_IdleCover.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Refreshes on open or close: plays the window music, hides speech, requests fresh client
    /// data, and when showing resets the idle timer so idling waits the full fIdleCheck.
    /// </summary>
    public void ObjShow(bool bShow) {
        GData.soundManager.PlayBgm("03_shop_take01", "ResDATA/BGM");
        m_TalkField.gameObject.SetActive(false);
        m_TalkText.gameObject.SetActive(false);
        bTalking = false;
        m_bShow = bShow;
        C2M_UpdatePeachClientData transferParam = new C2M_UpdatePeachClientData();
        NetworkTask.PostPacket(transferParam);
        if (bShow) {
            Idletime = Time.time;
        }
    }
    /// <summary>
    /// HeroRuning runs up to its first yield at once, so if an event flag is set, StartEvent has
    /// already run before UpdateData refreshes the labels.
    /// </summary>
    public void SetData() {
        m_AnimObj.targetSprite.LoadAndSetIconEx("a-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
        this.StartCoroutine(HeroRuning());

        UpdateData();
    }

    /// <summary>
    /// Backgrounds only ever turn on, at levels 1, 3 and 5; nothing here turns them off again.
    /// </summary>
    public void UpdateData() {
        if (Girllv >= 1)
            m_BGs[0].SetActive(true);
        if (Girllv >= 3)
            m_BGs[1].SetActive(true);
        if (Girllv >= 5)
            m_BGs[2].SetActive(true);

        long CurrExp = _EXPDATA_.g_VIPPeachTreeExp.GetExp(Girllv);
        long NextExp = _EXPDATA_.g_VIPPeachTreeExp.GetExp(Girllv + 1);

        // Growth is progress within the current level. For example, with CurrExp 100, NextExp 300
        // and a fertilize count of 150, (150 − 100) × 100 / 200 gives 25%, with integer division
        // dropping any fraction.
        long growth = (GData.PlayerParams.m_PeachClientData.uFertilizeTime - CurrExp) * 100 / (NextExp  - CurrExp);

        m_TreeGrowth.text = growth.ToString() + "%";
        // Maturity is kept per thousand: 1000 shows as 100%, and exactly 1000 is the value
        // UpdateBtn treats as ready to harvest.
        m_Maturity.text = (GData.PlayerParams.m_PeachClientData.uMaturity * 100 / 1000).ToString() + "%";
        m_TreeLevel.text = String.Format(_STRINGDATA_.GetString(179), Girllv);

        UpdateBtn();
    }

    /// <summary>
    /// Each button's colour and collider use the same condition, so a grey button never takes
    /// clicks. Water needs sprinklers, maturity below 1000 and no event; Sacrifice needs weapons
    /// during an event; harvest needs maturity of exactly 1000 and no event.
    /// </summary>
    public void UpdateBtn() {

        m_WaterBtn.color = GData.PlayerParams.m_PeachClientData.uSprinklerStock > 0 && GData.PlayerParams.m_PeachClientData.uMaturity != 1000 && !bEventing ? Color.white : Color.gray;
        m_WaterBtn.gameObject.GetComponent<Collider>().enabled = GData.PlayerParams.m_PeachClientData.uSprinklerStock > 0 && GData.PlayerParams.m_PeachClientData.uMaturity != 1000 && !bEventing;
        m_SprinklerNum.text = GData.PlayerParams.m_PeachClientData.uSprinklerStock.ToString();
        m_SacrificeBtn.color = GData.PlayerParams.m_PeachClientData.uWeaponStock > 0 && bEventing ? Color.white : Color.gray;
        m_SacrificeBtn.gameObject.GetComponent<Collider>().enabled = GData.PlayerParams.m_PeachClientData.uWeaponStock > 0 && bEventing;
        m_WeaponNum.text = GData.PlayerParams.m_PeachClientData.uWeaponStock.ToString();

        m_GetPeachBtn.color = GData.PlayerParams.m_PeachClientData.uMaturity != 1000 || bEventing ? Color.gray : Color.white ;
        m_GetPeachBtn.gameObject.GetComponent<Collider>().enabled = !(GData.PlayerParams.m_PeachClientData.uMaturity != 1000 || bEventing);
    }

    /// <summary>
    /// Type 1 plays the watering effect, type 2 the harvest shines; both end by clearing the busy
    /// flags, removing the cover, showing any pending reward and going back to the resting loop.
    /// </summary>
    IEnumerator ShowWaterAni(int type) {
        bAnim = true;
        if (type == 1)
        {
            GameObject res_a = GData.dataLoadManager.LoadParticleObject("3010");
            if (res_a != null)
            {
                res_a.transform.parent = m_Water.transform;
                res_a.transform.localPosition = Vector3.zero;
                res_a.transform.eulerAngles = Vector3.zero;
                res_a.transform.localScale = Vector3.one;
            }
            NGUITools.SetActive(m_Water, true);
            yield return new WaitForSeconds(1);

            GData.soundManager.PlaySound("battle_water02", "ResDATA/SOUND");
            yield return new WaitForSeconds(3);

            // Removes the effect that was parented under m_Water above, taken as the holder's
            // first child.
            UnityEngine.Object.DestroyImmediate(m_Water.gameObject.transform.GetChild(0).gameObject);
            m_Water.gameObject.SetActive(false);
        }
        if (type == 2)
        {
            // Pool of region rows; each pick is removed, so the five shines land in five different
            // regions.
            List<int> indexs = (new int[] { 0, 1, 2, 3, 4 }).ToList();

            for (int i = 0; i < 5; ++i) {

                // The index is drawn from what is left in the pool, and Remove drops that value,
                // so the pool shrinks from five entries to none.
                int index = indexs[Utility.GetRandomInt(0, indexs.Count - 1)];
                indexs.Remove(index);
                m_Shine[i].gameObject.SetActive(true);
                GameObject res_a = GData.dataLoadManager.LoadParticleObject("3011");
                if (res_a != null)
                {
                    float x = Utility.GetRandomInt(nXRange[index, 0], nXRange[index, 1]);
                    float y = Utility.GetRandomInt(nYRange[index, 0], nYRange[index, 1]);
                    m_Shine[i].transform.localPosition = new Vector3(x, y, 0);
                    res_a.transform.parent = m_Shine[i].transform;
                    res_a.transform.localPosition = Vector3.zero;
                    res_a.transform.eulerAngles = Vector3.zero;
                    res_a.transform.localScale = Vector3.one;
                }
                NGUITools.SetActive(m_Shine[i], true);
                GData.soundManager.PlaySound("battle_light01", "ResDATA/SOUND");
                // Shines appear 0.3 seconds apart, so all five show after 1.5 seconds and stay a
                // further 2 seconds.
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(2);

            for (int i = 0; i < 5; ++i) {

                UnityEngine.Object.DestroyImmediate(m_Shine[i].gameObject.transform.GetChild(0).gameObject);
                m_Shine[i].gameObject.SetActive(false);
            }
        }
        
        bWatering = false;
        m_IdleCover.gameObject.SetActive(false);
        if (bGetItem)
        {
            _ITEMDATA_ tItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uItemID);
            if (tItemData != null)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(9510), tItemData.pName));
            }

            bGetItem = false;

        }
        bAnim = false;
        this.StartCoroutine(HeroRuning());
    }

    /// <summary>
    /// Wanders the sprite inside a box until stopped by StopAllCoroutines. Setup swaps the handlers
    /// for idling (cover click shows a tip, press freezes the sprite) and moves the collider 20
    /// toward the camera; HeroRuning reverses both.
    /// </summary>
    IEnumerator GirlRuning() {
        m_TalkBtn.SetActive(false);
        m_IdleCover.gameObject.SetActive(true);
        UIEventListener.Get(m_IdleCover.gameObject).onClick = this.ClickOnTipBtn;
        UIEventListener.Get(m_PeachGirlObj).onPress = this.OnPressEvt;
        UIEventListener.Get(m_PeachGirlObj).onClick = null;
        m_AnimObj.targetSprite.LoadAndSetIconEx("c-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
        m_AnimObj.namePrefix = "c-";
        m_AnimObj.Reset();
        m_PeachGirlObj.GetComponent<BoxCollider>().center += new Vector3(0, 0, -20);
        while (true) {
            int direction = 0;
            int position = Utility.GetRandomInt(1, 4);
            int changecount = 0;
            float SpeedX = 0;
            float SpeedY = 0;

            // direction counts frames on the current heading; while it equals changecount a new
            // heading is due, which is always so on the first pass since both start at 0.
            if (direction == changecount) {
                m_AnimObj.targetSprite.LoadAndSetIconEx("c-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
                m_AnimObj.namePrefix = "c-";
                m_AnimObj.Reset();
            }
            while (true) {
                if (direction == changecount) {
                    // Headings 1 and 2 move left (up, down) and 3 and 4 move right (down, up);
                    // each lasts a random 50 to 180 frames, with its own speed per axis.
                    position = Utility.GetRandomInt(1, 4);
                    direction = 0;
                    changecount = Utility.GetRandomInt(50, 180);
                    SpeedX = Utility.GetRandomFloat(0.8f, 2);
                    SpeedY = Utility.GetRandomFloat(0.4f, 1);
                }
                switch (position) {
                    case 1:
                        m_AnimObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                        m_PeachGirlObj.transform.Translate(-1 * SpeedX, 1 * SpeedY, 0);
                        break;
                    case 2:
                        m_AnimObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                        m_PeachGirlObj.transform.Translate(-1 * SpeedX, -1 * SpeedY, 0);
                        break;
                    case 3:
                        // Rightward headings turn the sprite 180 degrees about y so it faces its
                        // direction of travel.
                        m_AnimObj.transform.localRotation = new Quaternion(0, 180, 0, 0);
                        m_PeachGirlObj.transform.Translate(1 * SpeedX, -1 * SpeedY, 0);
                        break;
                    case 4:
                        m_AnimObj.transform.localRotation = new Quaternion(0, 180, 0, 0);
                        m_PeachGirlObj.transform.Translate(1 * SpeedX, 1 * SpeedY, 0);
                        break;

                }

                bool hLimit = false;
                bool vLimit = false;
                // The box is x −300..300 and y 20..200; a step that leaves it is undone on that
                // axis in the same frame.
                if (m_PeachGirlObj.transform.localPosition.x > 300) {
                    m_AnimObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    m_PeachGirlObj.transform.Translate(-1 * SpeedX, 0, 0);
                    hLimit = true;
                }
                if (m_PeachGirlObj.transform.localPosition.x < -300) {
                    m_AnimObj.transform.localRotation = new Quaternion(0, 180, 0, 0);
                    m_PeachGirlObj.transform.Translate(1 * SpeedX, 0, 0);
                    hLimit = true;
                }
                if (m_PeachGirlObj.transform.localPosition.y > 200) {
                    m_PeachGirlObj.transform.Translate(0, -1 * SpeedY, 0);
                    vLimit = true;
                }
                if (m_PeachGirlObj.transform.localPosition.y < 20) {
                    m_PeachGirlObj.transform.Translate(0, 1 * SpeedY, 0);
                    vLimit = true;
                }
                // At a corner both limits apply, so a new heading is forced for the next frame
                // instead of waiting out changecount.
                if (hLimit && vLimit)
                    direction = changecount;
                else
                    direction++;
                yield return null;
            }
        }
    }

    /// <summary>
    /// If the reply still has an event flag set, the intruders shake and stay; otherwise they are
    /// thrown off and an effect plays. Either way the reward note, or ReSetData directly, follows.
    /// </summary>
    IEnumerator ShowEventAni() {
        bAnim = true;
        if (GData.PlayerParams.m_PeachClientData.bBadGuyEvent || GData.PlayerParams.m_PeachClientData.bRobberEvent)
        {
            for (int i = 0; i < m_BadGuyPic.Length; i++)
            {
                // The bad-guy flag wins when both are set, choosing row 0 of nEventPic.
                uint picID = (uint)(GData.PlayerParams.m_PeachClientData.bBadGuyEvent ? nEventPic[0, i] : nEventPic[1, i]);
                _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(picID);
                string sdPicPath = heroGroupData.uSDPicID + "h-00";
                m_BadGuyPic[i].LoadAndSetIconExbyCharaSDPic(sdPicPath, heroGroupData.pPicPath);
            }
            int counter = 0;
            // Six moves of 5 units 0.05 seconds apart, with the sign flipping each step, so every
            // slot ends where it began.
            while (counter < 6) {
                m_GuyPosition[0].transform.Translate((counter % 2 == 1 ? -5 : 5), 0, 0);
                m_GuyPosition[1].transform.Translate((counter % 2 == 1 ? 5 : -5), 0, 0);
                m_GuyPosition[2].transform.Translate((counter % 2 == 1 ? 5 : -5), 0, 0);
                m_GuyPosition[3].transform.Translate((counter % 2 == 1 ? -5 : 5), 0, 0);
                counter++;
                yield return new WaitForSeconds(0.05f);
            }
            for (int i = 0; i < m_BadGuyPic.Length; i++)
            {
                uint picID = (uint)(GData.PlayerParams.m_PeachClientData.bBadGuyEvent ? nEventPic[0, i] : nEventPic[1, i]);
                _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(picID);
                string sdPicPath = heroGroupData.uSDPicID + "a-00";
                m_BadGuyPic[i].LoadAndSetIconExbyCharaSDPic(sdPicPath, heroGroupData.pPicPath);
            }
        }
        else {
            int counter = 0;
            GData.soundManager.PlaySound("battle_fallout01", "ResDATA/SOUND");
            // 36 frames at 30 degrees is 1080, three full turns, so each bad guy ends facing its
            // starting way; positions are reset to the origin after the loop.
            while (counter < 36) {
                m_GuyPosition[0].transform.Translate(-20, 20, 0);
                m_GuyPosition[1].transform.Translate(20, 20, 0);
                m_GuyPosition[2].transform.Translate(20, -20, 0);
                m_GuyPosition[3].transform.Translate(-20, -20, 0);
                m_BadGuy[0].transform.Rotate(new Vector3(0, 0, 1), 30);
                m_BadGuy[1].transform.Rotate(new Vector3(0, 0, 1), 30);
                m_BadGuy[2].transform.Rotate(new Vector3(0, 0, 1), 30);
                m_BadGuy[3].transform.Rotate(new Vector3(0, 0, 1), 30);
                counter++;
                yield return new WaitForEndOfFrame();
            }

            for (int lv = 0; lv < m_BadGuy.Length; ++lv) {
                m_BadGuy[lv].SetActive(false);
                m_GuyPosition[lv].transform.localPosition = new Vector3(0, 0, 0);
            }

            GameObject res_a = GData.dataLoadManager.LoadParticleObject("3012");
            if (res_a != null)
            {
                res_a.transform.parent = m_ParticleScaler.transform;
                res_a.transform.localPosition = Vector3.zero;
                res_a.transform.eulerAngles = Vector3.zero;
                res_a.transform.localScale = Vector3.one;
            }
            NGUITools.SetActive(m_ParticleScaler, true);
            GData.soundManager.PlaySound("battle_buff06", "ResDATA/SOUND");

            yield return new WaitForSeconds(2);
            // The effect is destroyed, though m_ParticleScaler is left active.
            Destroy(res_a);
        }
        m_IdleCover.gameObject.SetActive(false);

        // The reward note fires only for a known item. ReSetData runs as the note's callback, or
        // directly without a known item, which clears bAnim and bEventing and resumes the resting
        // animation.
        _ITEMDATA_ tItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uItemID);

        if (tItemData != null)
        {
            if (nflag == 1)
            {
                (GData.GetTask(TaskType.MainTask) as MainTask).SendNote(string.Format(_STRINGDATA_.GetString(9524), tItemData.pName), ReSetData);
            }
            if (nflag == 2)
            {
                (GData.GetTask(TaskType.MainTask) as MainTask).SendNote(string.Format(_STRINGDATA_.GetString(9525), tItemData.pName), ReSetData);
            }
        }
        else
        {
            ReSetData();
        }
    }

    /// <summary>
    /// Ends an event or animation: clears the flags and item id, re-enables the buttons and talk
    /// button, and restarts the resting loop, which starts the event again if the client data still
    /// flags one.
    /// </summary>
    public void ReSetData()
    {
        bAnim = false;
        uItemID = 0;
        bEventing = false;
        UpdateBtn();
        m_TalkBtn.SetActive(true);
        this.StopAllCoroutines();
        this.StartCoroutine(HeroRuning());
    }

    /// <summary>
    /// Event flags take priority: StartEvent runs and the coroutine ends with no resting loop.
    /// Otherwise, when idling, the sprite first walks home, and then resting frames a- and b-
    /// alternate for 60 frames each, forever.
    /// </summary>
    IEnumerator HeroRuning() {

        if (GData.PlayerParams.m_PeachClientData.bBadGuyEvent)
        {
            StartEvent(1);
        }
        else if (GData.PlayerParams.m_PeachClientData.bRobberEvent)
        {
            StartEvent(2);
        }
        else
        {
            m_TreeStatus.text = string.Format(_STRINGDATA_.GetString(9503));
            if (bIdleIng) {
                m_PeachGirlObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                m_AnimObj.targetSprite.LoadAndSetIconEx("f-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
                m_AnimObj.namePrefix = "f-";
                m_AnimObj.loop = true;
                m_AnimObj.Reset();
                while (true) {
                    // Stops once within √51 of (0, 50). The dead bands below leave x in −5..5 and
                    // y in 45..55, where the distance squared is at most 25 + 25 = 50, so the walk
                    // always ends. For example, from (100, 150) both axes step 5 per tick and
                    // arrive after 20 ticks.
                    if ((m_PeachGirlObj.transform.localPosition.y - 50) * (m_PeachGirlObj.transform.localPosition.y - 50) + m_PeachGirlObj.transform.localPosition.x * m_PeachGirlObj.transform.localPosition.x <= 51) {
                        // On arrival the sprite snaps to (0, 0), keeping its z, and the idle cover
                        // and its tip handler are removed.
                        m_PeachGirlObj.transform.localPosition = new Vector3(0, 0, m_PeachGirlObj.transform.localPosition.z);
                        UIEventListener.Get(m_IdleCover.gameObject).onClick = null;
                        m_IdleCover.gameObject.SetActive(false);
                        break;
                    }
                    float x = 0;
                    float y = 0;
                    if (m_PeachGirlObj.transform.localPosition.y < 45)
                        y = 5;
                    if (m_PeachGirlObj.transform.localPosition.y >= 55)
                        y = -5;
                    if (m_PeachGirlObj.transform.localPosition.x < -5)
                        x = 5;
                    if (m_PeachGirlObj.transform.localPosition.x >= 5)
                        x = -5;
                    m_PeachGirlObj.transform.Translate(x, y, 0);
                    yield return new WaitForSeconds(0.02f);
                }
                // Puts back the handlers GirlRuning replaced and undoes its −20 collider shift, so
                // the shift is applied once per wander.
                UIEventListener.Get(m_PeachGirlObj).onClick = this.ClickOnTalkBtn;
                UIEventListener.Get(m_PeachGirlObj).onPress = null;
                m_PeachGirlObj.GetComponent<BoxCollider>().center += new Vector3(0, 0, 20);
                m_TalkBtn.SetActive(true);
            }

            // Resetting the timer and clearing bIdleIng here lets Update start the next wander
            // fIdleCheck seconds from now.
            Idletime = Time.time;
            bIdleIng = false;
            m_AnimObj.targetSprite.LoadAndSetIconEx("a-01", "pic_ui", "ResDATA/ATLAS/peachtree_ui/lv" + Girllv + "/", false);
            while (true) {
                m_AnimObj.namePrefix = "a-";
                m_AnimObj.Reset();
                int counter = 0;
                while (counter < 60) {
                    counter++;
                    yield return new WaitForEndOfFrame();
                }
                m_AnimObj.namePrefix = "b-";
                m_AnimObj.Reset();
                counter = 0;
                while (counter < 60) {
                    counter++;
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
