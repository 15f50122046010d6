/*
 * Shows the boss-arrival window for the boss stored in GData.PlayerParams.m_DBBossFightData. Init,
 * called from ObjShow, fills in the portrait, HP, name and level, and hides the second stage and
 * all chains. The public coroutines are not started in this class. SecondStageCallBack reveals the
 * chains one by one and plays the guillotine tweens. GuillotioneTopCallBack starts the blade and
 * light only once, and GuillotineObjCallback reveals the second page and connects the back and
 * challenge buttons. Face particle effects live in a static array that every window and every
 * caller of SetFaceEffect shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TELRELIN;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

using UnityEngine;
using Object = UnityEngine.Object;

public class BossComeWnd : GeneralWnd<BossComeWnd>
{
    //第二阶段的上层
    public GameObject m_SecondStage;
    public GameObject m_BackBtn;
    public GameObject m_ChallengeBtn;

    //链子与下压的铡刀
    public GameObject m_ChainObj;
    public GameObject m_GuilltionLight;
    public GameObject[] m_Chain;
    public TweenPosition m_GuillotioneDown;
    public TweenPosition m_GuillotioneTop;
    public TweenPosition m_GuillotioneObj;
    public TweenAlpha m_SecondPage;
    public TweenAlpha m_Light;

    //英雄数据
    public UISprite m_HeroBigPic;
    public UILabel m_HPLabel;
    public UILabel m_BossName;
    public UILabel m_BossLv;

    private  bool m_Down = false;
    /// <summary>
    /// Six shared slots, indexed by position. SetFaceEffect fills only slots 3 and 4, and a slot's
    /// index sets the particle's depth offset.
    /// </summary>
    static GameObject[] g_particleObjs = new GameObject[6];
    

    void Init()
    {
        SetHeroData();
        
    }

    /// <summary>
    /// The map window's announcement area and change-map button are restored only if the map window
    /// still exists.
    /// </summary>
    void CloseWnd(GameObject obj)
    {
        DestroyWnd();
        if (MapWnd2.m_Self != null)
        {
            MapWnd2.m_Self.m_MainAnnArea.SetActive(true);
            MapWnd2.m_Self.m_ChangeMapBtn.SetActive(true);
        }
    }

    void ChallengeBtn(GameObject obj)
    {
        // The request carries no fields, and nothing here waits for the reply.
        C2M_GetBossFightData p = new C2M_GetBossFightData();                                               // create new package
        NetworkTask.PostPacket(p);
    }

    /// <summary>
    /// Timing: after 0.4s the chain root appears, then one chain every 0.2s for all ten (2.0s), so
    /// the guillotine tweens start at about 2.4s and the guide check runs at about 2.9s. m_Chain
    /// needs at least ten entries.
    /// </summary>
    public IEnumerator SecondStageCallBack()
    {
        yield return new WaitForSeconds(0.4f);
        m_ChainObj.SetActive(true);
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.2f);
            m_Chain[i].SetActive(true);
        }
        m_GuillotioneDown.gameObject.SetActive(true);
        m_GuillotioneTop.gameObject.SetActive(true);
        m_GuillotioneDown.Play(true);
        m_GuillotioneTop.Play(true);


        yield return new WaitForSeconds(0.5f);

        // The guide opens only while the BOSS_FIGHT_GUIDE flag is still unset.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BOSS_FIGHT_GUIDE))
        {
            NewHandWnd.ShowNewHand(50, null);
        }
      
    }

    public IEnumerator GuillotioneTopCallBack()
    {
        // m_Down is never cleared here, so repeated calls on the same window do nothing after the
        // first.
        if (m_Down == false)
        {
            m_GuilltionLight.SetActive(true);
            m_Light.Play(true);
            m_GuillotioneObj.Play(true);
            m_Down = true;
        }
        yield return null;
    }

    public IEnumerator GuillotineObjCallback()
    {
        // With NGUI's UITweener, Play(false) runs the blade tween in reverse.
        m_GuillotioneObj.Play(false);

        yield return new WaitForSeconds(0.1f);

        m_SecondStage.SetActive(true);
        m_SecondPage.Play(true);

        //btnEvent
        UIEventListener.Get(m_BackBtn).onClick            += CloseWnd;
        // The buttons respond only after this coroutine has run, because these are their only
        // handlers.
        UIEventListener.Get(m_ChallengeBtn).onClick       += ChallengeBtn;
        yield return null;
    }

    /// <summary>
    /// Looks up the table row by boss ID and level. It starts the portrait load with
    /// SetMainHeroPicEx as the callback and shows HP as current over maximum, for example
    /// 3500/10000.
    /// </summary>
    public void SetHeroData()
    {
        _BOSSFIGHTDATA_ bossData    = CalculationsData.GetBossDataByIDLV(GData.PlayerParams.m_DBBossFightData.iBossID, GData.PlayerParams.m_DBBossFightData.iBOssLV);
        m_HeroBigPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(bossData), SetMainHeroPicEx, null);
        m_HPLabel.text              = GData.PlayerParams.m_DBBossFightData.iBossHP.ToString() + "/" + bossData.nHp.ToString();
        m_BossName.text             = bossData.pName;
        m_BossLv.text               = string.Format(_STRINGDATA_.GetString(179), GData.PlayerParams.m_DBBossFightData.iBOssLV);
        //隐藏第二阶段
        m_SecondStage.SetActive(false);
        for (int i = 0; i < 10;i++)
        {
            m_Chain[i].SetActive(false);
        }
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
            // Init runs on every show, even if the window was already active, so the data is
            // refreshed each time.
            Init();
        }
        else
        {
            if (gameObject.activeSelf != false) gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when the portrait has loaded, and looks up the boss row again. For CheckCountry_CH, _TI
    /// or _JP, baseY is 540, otherwise 600. The position is (110 + nCenterX, baseY − 1122 +
    /// nCenterY), so with baseY 600 and nCenterY 20, y is −502.
    /// </summary>
    void SetMainHeroPicEx(object obj)
    {
        _BOSSFIGHTDATA_ bossData = CalculationsData.GetBossDataByIDLV(GData.PlayerParams.m_DBBossFightData.iBossID, GData.PlayerParams.m_DBBossFightData.iBOssLV);
        _HEROGROUPDATA_ herogroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(bossData.uPicID);
        if (m_HeroBigPic != null && herogroup != null)
        {
            float baseY;
            baseY = GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ? 540 : 600;
            m_HeroBigPic.pivot = UIWidget.Pivot.TopLeft;
            m_HeroBigPic.transform.localPosition = new Vector3(110, baseY - 1122, 0) + new Vector3(herogroup.nCenterX, herogroup.nCenterY, 0);
            switch ((Byte)bossData.cAwaken)
            {
                case 2://觉醒度特殊效果
                    break;
                case 1://觉醒度特殊效果
                    m_HeroBigPic.effectStyle = UISprite.Effect.Outline;
                    m_HeroBigPic.effectDistance = new Vector2(3, 3);
                    break;
            }
            // Awaken levels 1 and 2 both get a face particle, but only level 1 gets the 3-pixel
            // outline.
            if ((Byte)bossData.cAwaken == 2 || (Byte)bossData.cAwaken == 1)
                 SetFaceEffect(bossData, m_HeroBigPic.transform.parent, new Vector3(0.0f, -100f, -1.0f), true);
          
        }
    }

    public static void SetFaceEffect(_BOSSFIGHTDATA_ bossData, Transform parent, Vector3 pos, bool bReset)
    {
        if (bReset)
        {
            // DestroyImmediate leaves the references in the array, but Unity's overloaded == then
            // treats them as null, so later loops skip them.
            foreach (GameObject item in g_particleObjs)
            {
                if (item != null)
                {
                    DestroyImmediate(item);
                }
            }
        }
        // Any other awaken value loads nothing, yet existing particles are still reparented below.
        switch ((Byte)bossData.cAwaken)
        {
            case 2:
                g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3004");
                break;
            case 1:
                g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3003");
                break;
        }
        foreach (GameObject item in g_particleObjs)
        {
            if (item != null)
            {
                item.transform.parent = parent;
                // Slots 0–2 sit at pos, slot 3 at z − 2 and slots 4–5 at z + 2. With pos (0, −100,
                // −1), slot 3 goes to (0, −100, −3) and slot 4 to (0, −100, 1).
                item.transform.localPosition = Array.IndexOf(g_particleObjs, item) <= 2 ? pos : Array.IndexOf(g_particleObjs, item) == 3 ? pos + new Vector3(0, 0, -2f) : pos + new Vector3(0, 0, 2f);
                item.transform.eulerAngles = Vector3.zero;
                item.transform.localScale = Vector3.one;
                ParticleScaler.AddParticleScaler(item);
                item.gameObject.SetActive(true);
            }
        }
    }
}
