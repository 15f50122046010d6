/*
 * Shows the weekly gift rewards from one special-item record and marks how many of them have been
 * collected. Init runs once and loads the slot icons. UpdateData shows one mark per gift counted
 * in cWeeklyGiftCount; when MainWnd.m_bShowWeeklyGiftWnd is set, it clears that flag and animates
 * the newest mark. The animation ends with an alert naming the item, and closing that alert steps
 * back through BackKeys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN;

public class WeeklyGiftWnd : GeneralWnd<WeeklyGiftWnd>
{
    private bool m_bInit = false;
    private bool m_bShow = false;

    public UISprite[] m_ItemIcons;
    public GameObject[] m_Gets;

    void Start()
    {
        foreach (UISprite i in m_ItemIcons)
            UIEventListener.Get(i.gameObject).onClick += ClickItem;
    }

    void Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            _SPECIALITEMDATA_ weeklyGiftData = null;
            // Init relies on this record existing, and on nItem and nProbs having at least as many
            // entries as m_ItemIcons.
            weeklyGiftData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(80000004);

            for (int i = 0; i < m_ItemIcons.Length; i++)
            {
                uint itmeID = (uint)weeklyGiftData.nItem[i];

                // Slots with a zero probability or a zero item ID keep their prefab icon.
                if (weeklyGiftData.nProbs[i] == 0)
                    continue;

                if (itmeID != 0)
                {
                    _ITEMDATA_ itemData = null;
                    itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itmeID);
                    if(itemData != null)
                    {
                        m_ItemIcons[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
                    }
                }
            }
        }
    }

    public void UpdateData()
    {
        // The newest gift sits at index count - 1, so a count of 3 shows marks 0 to 2 and animates
        // mark 2.
        AnimNum = GData.PlayerParams.m_SelfData.cWeeklyGiftCount-1;

        for (int i = 0; i < m_Gets.Length; i++)
        {
            if (GData.PlayerParams.m_SelfData.cWeeklyGiftCount > i)
            {
                m_Gets[i].SetActive(true);
            }
            else
            {
                m_Gets[i].SetActive(false);
            }
        }

        // The flag is cleared before the coroutine starts, so each setting of the flag plays the
        // animation once rather than on every refresh.
        if (MainWnd.m_bShowWeeklyGiftWnd)
        {
            MainWnd.m_bShowWeeklyGiftWnd = false;
            StartCoroutine(GetGiftAnim());
        }
    }

    int AnimNum = 0;
    IEnumerator GetGiftAnim()
    {
        // The mark starts at double size and shrinks to normal over 0.1 s. The wait lets that
        // tween finish before the particles are attached.
        m_Gets[AnimNum].transform.localScale = new Vector3(2, 2, 1);
        TweenScale.Begin(m_Gets[AnimNum], 0.1f, new Vector3(1, 1, 1));
        yield return new WaitForSeconds(0.1f);

        GameObject pe = GData.dataLoadManager.LoadParticleObject("5108");
        pe.SetActive(true);
        // Both particle objects are parented to the mark, at z -5 and z -10.
        pe.transform.parent = m_Gets[AnimNum].transform;
        pe.transform.localPosition = new Vector3(0, 0, -5);

        GameObject pe2 = GData.dataLoadManager.LoadParticleObject("5107");
        pe2.SetActive(true);
        pe2.transform.parent = m_Gets[AnimNum].transform;
        pe2.transform.localPosition = new Vector3(0, 0, -10);
        yield return new WaitForSeconds(0.5f);

        _SPECIALITEMDATA_ weeklyGiftData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(80000004);

        // If the record or its item is missing, the coroutine ends without an alert.
        if(weeklyGiftData == null)
            yield break;

        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)weeklyGiftData.nItem[AnimNum]);
        if (itemData == null)
            yield break;
        
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4915) + "\n" + itemData.pName + " x1", Close,false);
        yield break;
    }

    private void Close()
    {
        BackKeys.self.PlayBack(null);
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;

        if (m_bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
            UpdateData();

            // When no EventWnd instance exists, the main screen's title and background are changed
            // as well.
            if (EventWnd.m_Self == null)
            {
                MainScreen.self.ChangeTitleAndBg("create_role_bg", "CreateRoleUI");
            }
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    private void ClickItem(GameObject obj)
    {
        UISprite getObj = obj.GetComponent<UISprite>();
        ClickItem(Array.IndexOf(m_ItemIcons, getObj));
    }

    private void ClickItem(int i)
    {
        // The record is looked up again on each click, and a click is ignored when the record is
        // missing.
        _SPECIALITEMDATA_ weeklyGiftData = null;
        weeklyGiftData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(80000004);
        if(weeklyGiftData == null)
            return;

        MainScreen.self.OpenItemTip((uint)weeklyGiftData.nItem[i]);
    }

}
