/*
 * Runs the guild money tree screen: a tap asks for confirmation, the confirmation posts a play
 * request, and PlayAnimWishoutGyro, which takes an M2C_PlayMoneyTree, builds the reward text and
 * starts the animation. StartShakeTree wobbles the leaves, launches the coins through
 * PlayCoinAnim02, then shows the rewards and calls Reset. m_bPlay marks a running play and blocks
 * a second one. The window's click handler is removed for the animation and added back through
 * ResetCollider once the reward alert closes. Tapping the background, or disabling the window,
 * cuts the animation short and still leaves the window ready to play again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using GameData = TELRELIN.GameData;

public class GuildMoneyTreeWnd : GeneralWnd<GuildMoneyTreeWnd>
{
    public UISprite[] m_Coins;
    public GameObject m_LeftLeaf;
    public GameObject m_RightLeaf;
    public GameObject m_TopLeaf;
    public UISpriteAnimation m_MoneyTreeManAnim;

    public UIButton m_RuleBtn;
    public UILabel m_RemainTimes;
    public UILabel m_MoneyTreeLevel;

    public GameObject m_background;
    /// <summary>
    /// Fall speed used by PlayCoinAnim01: fall time is height divided by this value, so a 455-unit
    /// drop takes about 0.23 seconds.
    /// </summary>
    private const float fGV = 1960;
    /// <summary>
    /// Local y of the floor the coins land on, in the same space as each coin's parent.
    /// </summary>
    private Vector3 m_GroundLine = new Vector3(0f, -455f, 0f);

    private bool m_bPlay;

    /// <summary>
    /// Reward text of the current play, kept so CloseMoneyTreeAnim can still show it when the
    /// animation is cut short.
    /// </summary>
    public string m_TempStr;

    /// <summary>
    /// Unit direction of the last strong acceleration reading; zero means none has been recorded
    /// yet.
    /// </summary>
    private Vector3 m_LastAccN = Vector3.zero;

    /// <summary>
    /// Squared once in Start, so the value compared in OverThreshold is 4.0.
    /// </summary>
    private float m_shakeDetectionThreshold = 2.0f;
    private bool m_bShake = false;


    void Start()
    {
        // The background is the tap-to-skip layer and is shown only while an animation plays.
        m_background.SetActive(false);
        m_shakeDetectionThreshold *= m_shakeDetectionThreshold;

        UIEventListener.Get(gameObject).onClick += PlayAnim;

        UIEventListener.Get(m_RuleBtn.gameObject).onClick += OnClickRuleObj;

        UIEventListener.Get(m_background).onClick += CloseMoneyTreeAnim;
        
    }

    void OnDisable()
    {
        if(Input.gyro != null)
            Input.gyro.enabled = false;
        
        StopAllCoroutines();
        // A window hidden mid-animation gets its click handler and back keys back, and Reset also
        // clears m_bPlay, so it can be played again when it reopens.
        if (m_bPlay)
        {
            // Plain assignment rather than += replaces whatever handler is there, so PlayAnim is
            // attached exactly once.
            UIEventListener.Get(gameObject).onClick = PlayAnim;
            MainScreen.self.m_BackKeys.gameObject.SetActive(true);
            m_background.SetActive(false);
        }
        Reset();
    }

    void OnClickRuleObj(GameObject go)
    {
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0f, 0f, -1300f), GameData._STRINGDATA_.GetString(5497), GameData._STRINGDATA_.GetString(4301), GameData._STRINGDATA_.GetString(5498));
    }

    /// <summary>
    /// Ignored while a play is running; otherwise asks for confirmation, and SendPlay runs only if
    /// the player accepts.
    /// </summary>
    void PlayAnim(GameObject go)
    {
        if (m_bPlay == true)
            return;

        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f),
                GameData._STRINGDATA_.GetString(5495), SendPlay, null);
        
    }
        
    void SendPlay()
    {
        C2M_PlayMoneyTree c2g_PlayMoneyTree = new C2M_PlayMoneyTree();
        NetworkTask.PostPacket(c2g_PlayMoneyTree);
    }

    /// <summary>
    /// Skips the animation: stopping the coroutines halts the leaves and coins where they are, the
    /// stored reward text is shown, and Reset puts every piece back. ResetCollider is the alert's
    /// callback, so the tap handler returns only after the alert.
    /// </summary>
    void CloseMoneyTreeAnim(GameObject obj)
    {
        StopAllCoroutines();
        AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), m_TempStr, ResetCollider, false);
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        m_background.SetActive(false);
        Reset();
    }

    void PlayAnimWishGyro()
    {
        StartCoroutine(CalShakeTimeWithGyro());
    }

    /// <summary>
    /// Nothing happens on a null reply. Clearing onClick makes taps on the window do nothing until
    /// ResetCollider runs.
    /// </summary>
    public void PlayAnimWishoutGyro(M2C_PlayMoneyTree ptl)
    {
        if (ptl == null)
            return;

        UIEventListener.Get(gameObject).onClick = null;
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_bPlay = true;
        m_bShake = false;

        string pMsg = string.Empty;

        if (ptl.nAddMoney != 0)
            pMsg += string.Format(GameData._STRINGDATA_.GetString(5491), ptl.nAddMoney );

        // itemCount is read with the same index as itemXID, so both arrays must be at least as
        // long as itemXID; items missing from the item table are left out of the text.
        for (int i = 0; i < ptl.itemXID.Length; ++i)
        {
            GameData._ITEMDATA_ item_data = GameData._GAMEDATA_<uint, GameData._ITEMDATA_>.GetData(ptl.itemXID[i]);
            if (item_data != null)
                pMsg += "\n" + string.Format(GameData._STRINGDATA_.GetString(5492), item_data.pName + "x" + ptl.itemCount[i]);
        }

        m_TempStr = pMsg;

        // Showing the background lets a tap reach CloseMoneyTreeAnim and skip the rest.
        m_background.SetActive(true);
        m_MoneyTreeManAnim.namePrefix = "moneyman_shock_";
        // CalShakeTime clears m_bShake after 0.1 seconds, which ends the first leaf loop in
        // StartShakeTree.
        StartCoroutine(CalShakeTime());
        StartCoroutine(StartShakeTree(pMsg));
    }

    void ResetCollider()
    {
        // Uses += because onClick was set to null when the play started.
        UIEventListener.Get(gameObject).onClick += PlayAnim;
    }

    /// <summary>
    /// Returns coins and leaves to their start positions and full opacity, switches back to the
    /// idle animation, and refreshes the remaining-plays and level labels from the player data. It
    /// also clears m_bPlay and m_bShake so the next play is allowed.
    /// </summary>
    void Reset()
    {
        foreach(UISprite coin in m_Coins)
        {
            coin.transform.localPosition = Vector3.zero;
            coin.alpha = 1;
        }

        m_LeftLeaf.transform.localPosition = Vector3.zero;
        m_RightLeaf.transform.localPosition = Vector3.zero;
        m_TopLeaf.transform.localPosition = Vector3.zero;

        m_MoneyTreeManAnim.namePrefix = "moneyman_sleepy_";

        m_RemainTimes.text = string.Format(GameData._STRINGDATA_.GetString(5496), GData.PlayerParams.m_CHVIPBounsData.nMoneyTreeTimes);
        // The level shown is the number of entries returned by GetTotalMoneyTreeTechData.
        m_MoneyTreeLevel.text = GameData._STRINGDATA_.GetString(177) + GData.PlayerParams.GetTotalMoneyTreeTechData().Length;

        m_bPlay = false;
        m_bShake = false;

        MainScreen.self.RefreshPlayerInfo();
    }

    private IEnumerator CalShakeTimeWithGyro()
    {
        Gyroscope gyro = Input.gyro;

        // Without a gyroscope, the player gets an alert and every coroutine is stopped.
        if (gyro == null)
        {
            AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), GameData._STRINGDATA_.GetString(5483), null, false);
            StopAllCoroutines();
            yield break;
        }

        m_RemainTimes.text = string.Empty;

        // 打开陀螺仪
        gyro.enabled = true;

        float fStartTime = Time.realtimeSinceStartup;
        m_LastAccN = Input.acceleration;

        m_MoneyTreeManAnim.namePrefix = "moneyman_shock_";

        StartCoroutine(StartShakeTree(null));

        m_RemainTimes.text = "start\n";

        int nShakeTimes = 0;
        // 判断摇动时间
        fStartTime = Time.realtimeSinceStartup;
        // Counts direction reversals for 3 seconds, checking once per frame.
        while (fStartTime + 3.0f > Time.realtimeSinceStartup)
        {
            if (OverThreshold(Input.acceleration) == true)
            {
                nShakeTimes++;
                m_RemainTimes.text += nShakeTimes + "!! Last:" + m_LastAccN + ", This:" + Input.acceleration + "\n";

            }
            yield return new WaitForEndOfFrame();
        }

        // 关闭陀螺仪
        gyro.enabled = false;

        m_bShake = false;
    }

    /// <summary>
    /// Counts a shake only when the reading is at least m_shakeDetectionThreshold long and points
    /// 150 to 180 degrees away from the last recorded direction, so cos_v must lie between -1 and
    /// about -0.866. A counted reading becomes the new reference.
    /// </summary>
    bool OverThreshold(Vector3 acc)
    {
        float fLastMag = acc.magnitude;
       
        if (fLastMag >= m_shakeDetectionThreshold)
        {
            Vector3 accN = acc / fLastMag;

            float cos_v = Vector3.Dot(accN, m_LastAccN);

            m_RemainTimes.text += "cos v = " + cos_v + ", degree = " + (180f / Mathf.PI * Mathf.Acos(cos_v)) + "\n";
            // 判断方向变化
            if (cos_v >= Mathf.Cos(Mathf.PI) && cos_v <= Mathf.Cos(150 * Mathf.PI / 180f))
            {
                m_LastAccN = accN;
                return true;
            }
            else if (m_LastAccN == Vector3.zero)
            {
                m_LastAccN = accN;
            }
        }

        return false;
    }

    private IEnumerator CalShakeTime()
    {
        float fStartTime = Time.realtimeSinceStartup;
        // 判断摇动时间
        while (fStartTime + 0.1f > Time.realtimeSinceStartup)
        {
            yield return new WaitForEndOfFrame();
        }

        m_bShake = false;
    }

    /// <summary>
    /// Passing null for pMsg skips the reward alert at the end. The leaves sway sideways by 5 units
    /// on a 0.33-second sine cycle, with the left leaf opposite the right and top leaves. Phase is
    /// taken from fStartTime, so the second loop continues the same wave.
    /// </summary>
    private IEnumerator StartShakeTree(string pMsg)
    {
        float fPlayTime = 0.33f;
        float fFreqTime = 0.33f;
        float fStartTime = Time.realtimeSinceStartup;

        // shake leaf
        Vector3 amplitude = new Vector3(5f, 0f, 0f);
        while (m_bShake)
        {
            float t = ((Time.realtimeSinceStartup - fStartTime) % fFreqTime) / fFreqTime;

            m_LeftLeaf.transform.localPosition = Vector3.zero + amplitude * Mathf.Sin(2 * Mathf.PI * t);
            m_RightLeaf.transform.localPosition = Vector3.zero + (-amplitude) * Mathf.Sin(2 * Mathf.PI * t);
            m_TopLeaf.transform.localPosition = Vector3.zero + (-amplitude) * Mathf.Sin(2 * Mathf.PI * t);
            
            yield return new WaitForEndOfFrame();
        }

       // 跳CH國幣
        StartCoroutine(PlayCoinAnim02(m_Coins[3].transform.parent.gameObject, m_Coins[3], 0.1f, -100f));
        StartCoroutine(PlayCoinAnim02(m_Coins[4].transform.parent.gameObject, m_Coins[4], 0.1f, 150f));

        StartCoroutine(PlayCoinAnim02(m_Coins[0].transform.parent.gameObject, m_Coins[0], 0.2f, -150f, 0.3f, 1.6f));
        StartCoroutine(PlayCoinAnim02(m_Coins[8].transform.parent.gameObject, m_Coins[8], 0.2f, 50f));

        StartCoroutine(PlayCoinAnim02(m_Coins[1].transform.parent.gameObject, m_Coins[1], 0.3f, 90f, 0.3f, 1.6f));
        StartCoroutine(PlayCoinAnim02(m_Coins[7].transform.parent.gameObject, m_Coins[7], 0.3f, 90f));

        StartCoroutine(PlayCoinAnim02(m_Coins[5].transform.parent.gameObject, m_Coins[5], 0.4f, -120f, 0.3f, 1.6f));
        StartCoroutine(PlayCoinAnim02(m_Coins[2].transform.parent.gameObject, m_Coins[2], 0.4f, 50f, 0.3f, 1.6f));

        StartCoroutine(PlayCoinAnim02(m_Coins[6].transform.parent.gameObject, m_Coins[6], 0.5f, 100f, 0.3f, 1.6f));
        StartCoroutine(PlayCoinAnim02(m_Coins[9].transform.parent.gameObject, m_Coins[9], 0.5f, -60f, 0.3f, 1.6f));


        // Starts from wherever the first loop left the leaves, not from zero.
        Vector3 startPos_left = m_LeftLeaf.transform.localPosition;
        Vector3 startPos_right = m_RightLeaf.transform.localPosition;
        Vector3 startPos_top = m_TopLeaf.transform.localPosition;
        fPlayTime = 2.0f;
        // Ends 2 seconds after the coroutine began, counting time already spent in the first loop.
        // The extra 0.4-second wait gives the last coins time to finish.
        while (fPlayTime + fStartTime >= Time.realtimeSinceStartup)
        {
            float t = ((Time.realtimeSinceStartup - fStartTime) % fFreqTime) / fFreqTime;

            m_LeftLeaf.transform.localPosition = startPos_left + amplitude * Mathf.Sin(2 * Mathf.PI * t);
            m_RightLeaf.transform.localPosition = startPos_right + (-amplitude) * Mathf.Sin(2 * Mathf.PI * t);
            m_TopLeaf.transform.localPosition = startPos_top + (-amplitude) * Mathf.Sin(2 * Mathf.PI * t);
                      

            yield return new WaitForEndOfFrame();
        }
        
        
        yield return new WaitForSeconds(0.4f);

        if(pMsg != null)
            AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), pMsg, ResetCollider, false);

        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        m_background.SetActive(false);

        Reset();

        yield break;
    }

    /// <summary>
    /// Drops the object straight down to the ground line in fall time, then makes two bounces. Each
    /// bounce is a quarter the height of the one before, lasts twice that drop's fall time, and
    /// moves sideways by the same fWidth each time.
    /// </summary>
    private IEnumerator PlayCoinAnim01(GameObject go, float fVelocityX)
    {
        if(go == null) yield break;

        Vector3 originPos = go.transform.localPosition;
        float fHeight = m_GroundLine.y - go.transform.localPosition.y;
        float fPlayTime = Mathf.Abs(fHeight) / fGV;
        float fWidth = fVelocityX * fPlayTime;

        float fStartTime = Time.realtimeSinceStartup;
        while (fStartTime + fPlayTime >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime;

            go.transform.localPosition = originPos + new Vector3(fWidth * t, fHeight * t, 0f);

            yield return new WaitForEndOfFrame();
        }


        Vector3 originPos2 = new Vector3(go.transform.localPosition.x, m_GroundLine.y, originPos.z);
        float fHeight2 = Mathf.Abs(fHeight) / 4f;
        float fPlayTime2 = Mathf.Abs(fHeight) / fGV * 2;
        float fWidth2 = fVelocityX * fPlayTime;

        fStartTime = Time.realtimeSinceStartup;
        while (fStartTime + fPlayTime2 >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime2;

            go.transform.localPosition = originPos2 + new Vector3(fWidth2 * t, fHeight2 * Mathf.Sin(Mathf.PI * t), 0f);

            yield return new WaitForEndOfFrame();
        }

        Vector3 originPos3 = new Vector3(go.transform.localPosition.x, m_GroundLine.y, originPos2.z);
        float fHeight3 = Mathf.Abs(fHeight2) / 4f;
        float fPlayTime3 = Mathf.Abs(fHeight2) / fGV * 2;
        float fWidth3 = fVelocityX * fPlayTime;

        fStartTime = Time.realtimeSinceStartup;
        while (fStartTime + fPlayTime3 >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime3;

            go.transform.localPosition = originPos3 + new Vector3(fWidth3 * t, fHeight3 * Mathf.Sin(Mathf.PI * t), 0f);


            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Bouncing coin in the coin's local space. t counts whole fQuarterTime periods and tt is the
    /// fraction within one. x grows at fVelocityX per period. y falls from 0 to -fHeight at
    /// mid-period, and each rebound peak is half the one before. Example with fHeight 455 and
    /// fQuarterTime 0.3: the coin touches ground at 0.15 s and peaks at -227.5 at 0.3 s. Alpha
    /// fades from 1 to 0 over fTotalTime.
    /// </summary>
    private IEnumerator PlayCoinAnim02(GameObject parent, UISprite go, float fDelayTime, float fVelocityX, float fQuarterTime = 0.3f, float fTotalTime = 1f)
    {
        if(go == null) yield break;

        if (fDelayTime > 0)
            yield return new WaitForSeconds(fDelayTime);

        // Distance from the parent down to the ground line, so that a local y of -fHeight puts the
        // coin on the floor.
        float fHeight = Mathf.Abs(m_GroundLine.y - parent.transform.localPosition.y);
        
        float fStartTime = Time.realtimeSinceStartup;
        while (fStartTime + fTotalTime >= Time.realtimeSinceStartup)
        {
            float alphaT = (Time.realtimeSinceStartup - fStartTime) / fTotalTime;

            int t = (int)((Time.realtimeSinceStartup - fStartTime) / fQuarterTime);
            float tt = ((Time.realtimeSinceStartup - fStartTime) % fQuarterTime) / fQuarterTime;

            go.transform.localPosition = new Vector3(fVelocityX * t + fVelocityX * tt, -fHeight + fHeight * Mathf.Abs(Mathf.Cos(Mathf.PI * tt))
                * Mathf.Pow(0.5f, tt > 0.5f ? t + 1 : t), 0f);
            go.alpha = (1-alphaT);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Showing the window also calls Reset, so the labels are current every time it opens.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow == true)
        {
            if (gameObject.activeSelf == false)
                gameObject.SetActive(true);

            Reset();
        }
        else
        {
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
        }
    }

}
