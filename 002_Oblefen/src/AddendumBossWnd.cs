/*
 * Shows a defeated-battle prompt for an extra boss: ObjShow(true) activates the window and calls
 * Init, which stores the boss ID, starts loading the boss portrait and binds the two buttons. When
 * the portrait finishes loading, SetMainHeroPicEx looks the boss up again by the stored ID, places
 * the picture and adds an outline and particle effect according to cAwaken. The finish button ends
 * the battle; the challenge button starts the boss fight. Both buttons destroy the window.
 */
using System;
using TELRELIN.GameData;
using UnityEngine;


/// <summary>
/// 追加boss窗口类(显示)
/// </summary>
public class AddendumBossWnd : GeneralWnd<AddendumBossWnd>
{
    public UISprite m_HeroBigPic;
    public GameObject m_ChallengeBtn;
    public GameObject m_FinishBtn;
    //当前追加boss ID
    private uint m_AddBossID;
    /// <summary>
    /// Static, so these particle objects are shared by every call to SetFaceEffect, including calls
    /// from other windows; slots 3 and 4 are filled here.
    /// </summary>
    private static GameObject[] g_particleObjs = new GameObject[6] {null, null, null, null, null,null};
    /// <summary>
    /// 初始化 追加boss 窗口
    /// </summary>
    /// <param name="addbossID"></param>
    void Init(uint addbossID)
    {
        m_AddBossID = addbossID;
        var addBoss = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADDENDUMBOSSDATA_>.GetData(m_AddBossID);
        if (addBoss != null)
        {
            // Loading is asynchronous, so the layout and effects are applied later in
            // SetMainHeroPicEx, which reads m_AddBossID rather than this local data.
            m_HeroBigPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(addBoss), SetMainHeroPicEx, null);
        }        
        // Handlers are removed before being added on every Init, and ObjShow(true) calls Init each time, so
        // showing the window twice still makes one click run the handler once.
        UIEventListener.Get(m_FinishBtn).onClick -= CloseWnd;
        UIEventListener.Get(m_FinishBtn).onClick += CloseWnd;
        UIEventListener.Get(m_ChallengeBtn).onClick -= ChallengeBtn;
        UIEventListener.Get(m_ChallengeBtn).onClick += ChallengeBtn;
    }
    /// <summary>
    /// Destroys the window before telling the battle window to finish the battle.
    /// </summary>
    void CloseWnd(GameObject obj)
    {
        DestroyWnd();
        MainScreen.self.m_BattleWnd.FinishBattle();        
    }
    void ChallengeBtn(GameObject obj)
    {
        // ObjShow defaults BossID to 0, so a window shown without an ID ignores the challenge
        // button.
        if (m_AddBossID > 0)
        {
            MainScreen.self.m_BattleWnd.GoAddendumBoss(m_AddBossID); 
            DestroyWnd();
        }
    }

    //显示隐藏相关
    public void ObjShow(bool bShow, uint BossID = 0)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init(BossID);
        }
        else 
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    private void SetMainHeroPicEx(object obj)
    {
        var bossData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ADDENDUMBOSSDATA_>.GetData(m_AddBossID);
        if (bossData == null)
        {
            return;
        }
        var groupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(bossData.uPicID);
        if (m_HeroBigPic != null && groupData != null)
        {
            float localDy =  GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ? 540f : 600f;
            m_HeroBigPic.pivot = UIWidget.Pivot.TopLeft;
            // Example: in CH, TI or JP localDy is 540, so nCenterX 20 and nCenterY 30 give (130,
            // -582 + 30, 0) = (130, -552, 0); elsewhere y is -522 + 30.
            m_HeroBigPic.transform.localPosition = new Vector3(110, localDy - 1122f, 0f) + new Vector3(groupData.nCenterX, groupData.nCenterY, 0);
            // cAwaken 1 adds a 3-pixel outline; 0 and 2 leave the sprite unchanged.
            switch (bossData.cAwaken)
            { 
                case 0: break;
                case 1:
                    m_HeroBigPic.effectStyle = UISprite.Effect.Outline;
                    m_HeroBigPic.effectDistance = new Vector2(3f, 3f);
                    break;
                case 2:
                    break;
            }
            // Only cAwaken 1 or 2 gets a particle, parented beside the portrait rather than under
            // it.
            if(bossData.cAwaken==2 || bossData.cAwaken == 1 ) 
            {
                SetFaceEffect(bossData, m_HeroBigPic.transform.parent, new Vector3(0, -100, -1), true);
            }
        }
    }
    /// <summary>
    /// With bReset, earlier particles are destroyed first. The particle for the given cAwaken is
    /// then loaded, and every non-null slot is reparented and made visible.
    /// </summary>
    public static void SetFaceEffect(_ADDENDUMBOSSDATA_ bossData,Transform parent, Vector3 pos, bool bReset)
    {
        if (bReset)
        {
            foreach (var particle in g_particleObjs)
            {
                if (particle != null)
                {
                    GameObject.DestroyImmediate(particle);
                }
            }
        }
        // A value other than 1 or 2 loads nothing, so only surviving older particles are placed.
        switch (bossData.cAwaken)
        { 
            case 2:
                g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3004");
                break;
            case 1:
                g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3003");
                break;
        }
          
        foreach (var particle in g_particleObjs)
        {
            if (particle != null)
            {
                particle.transform.parent = parent;
                // Slots 0 to 2 sit at pos, slot 3 at z - 2, and later slots at z + 2. With pos (0,
                // -100, -1), slot 3 goes to (0, -100, -3) and slot 4 to (0, -100, 1).
                particle.transform.localPosition = Array.IndexOf(g_particleObjs, particle) <= 2 ? pos : Array.IndexOf(g_particleObjs, particle)==3 ? pos +new Vector3(0,0,-2): pos + new Vector3(0, 0, 2);
                particle.transform.eulerAngles = Vector3.zero;
                particle.transform.localScale = Vector3.one;
                ParticleScaler.AddParticleScaler(particle);
                particle.gameObject.SetActive(true);
            }
        }

    }
}
