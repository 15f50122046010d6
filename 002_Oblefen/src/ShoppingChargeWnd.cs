/*
 * Lists the shopping-charge tiers held in a static sorted list and shows the player's current
 * shopping points. LoadAccShoppingCharge fills that list, which outlives any window instance. Init
 * creates one ShoppingChargeObj per tier in ascending ID order, and RefreshUI destroys those rows
 * and runs Init again. CanGetPrize reads the same list without touching the UI.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN;
using Network = TELRELIN.Network;
using TELRELIN.GameData;

public class ShoppingChargeWnd : GeneralWnd<ShoppingChargeWnd>
{
    public UILabel m_Content;
    public UILabel m_Title;
    public UIGrid m_Grid;

    private bool m_bInit = false;
    private bool m_bShow = false;

    public static SortedList<int, Network.Protocols.GameClient.GameServer.ShoppingCharge> m_ShoppingChargeGifts = new SortedList<int, Network.Protocols.GameClient.GameServer.ShoppingCharge>();

    public List<GameObject> m_AccChargeObjs = new List<GameObject>();

    public void RefreshUI()
    {
        foreach (GameObject obj in m_AccChargeObjs)
        {
            DestroyImmediate(obj);
        }

        m_AccChargeObjs.Clear();
        // Clearing the flag makes Init recreate every row with the current claim and point data.
        m_bInit = false;
        EventWnd.m_Self.EventStatusText();
        Init();
        
    }

    private void Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;

            foreach (Network.Protocols.GameClient.GameServer.ShoppingCharge accShoppingCharge in m_ShoppingChargeGifts.Values)
            {
                var obj = GData.dataLoadManager.LoadObject("ShoppingChargeObj", "ResGUI/EventWnd/").GetComponent<ShoppingChargeObj>();
                obj.transform.parent = m_Grid.transform;
                obj.transform.localPosition = new Vector3(0, 0, -1);
                // The "00#" format pads the name to at least three digits, so ID 5 gives "005" and
                // ID 123 stays "123".
                obj.name = accShoppingCharge.id.ToString("00#");
                NGUITools.SetActive(obj.gameObject, true);
                obj.SetData(accShoppingCharge);
                m_AccChargeObjs.Add(obj.gameObject);
            }
            m_Grid.Reposition();

            if (m_AccChargeObjs.Count > 0)
            {
                // The description always comes from the tier with ID 1. If that tier is absent,
                // the text stays blank even while other rows are shown.
                m_Content.text = m_ShoppingChargeGifts.ContainsKey(1) ? m_ShoppingChargeGifts[1].sTitle : string.Empty;
            }
            else
                m_Content.text = string.Empty;

            m_Title.text = string.Format(_STRINGDATA_.GetString(7628),GData.PlayerParams.m_SelfData.nShoppingPoints);
        }
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;

        if (m_bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    public static void LoadAccShoppingCharge(Network.Protocols.GameClient.GameServer.ShoppingCharge[] accShoppingChargeGift)
    {
        m_ShoppingChargeGifts.Clear();

        for (int i = 0; i < accShoppingChargeGift.Length; i++)
        {
            // Add throws on a repeated key, so every incoming tier needs a distinct id.
            m_ShoppingChargeGifts.Add(accShoppingChargeGift[i].id, accShoppingChargeGift[i]);
        }
    }

    /// <summary>
    /// Returns true at the first tier that is unclaimed and within the player's points. With 1200
    /// points and unclaimed tiers at 1000 and 2000, the 1000 tier returns true.
    /// </summary>
    public static bool CanGetPrize()
    {
        foreach (Network.Protocols.GameClient.GameServer.ShoppingCharge accShoppingCharge in m_ShoppingChargeGifts.Values)
        {
            if (!GData.PlayerParams.m_ShoppingChargeDatas.ContainsKey(accShoppingCharge.id))
            {
                if (GData.PlayerParams.m_SelfData.nShoppingPoints >= accShoppingCharge.cond)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
