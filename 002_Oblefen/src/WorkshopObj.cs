/*
 * A workshop list entry that shows one tech's icon, name and level, and opens the workshop menu
 * when clicked. UpdateData() looks up the player's highest learned level of the entry's tech and
 * redraws it from that data. Unlearned techs show level 0 and a gray icon, with a lock when they
 * can't be learned yet.
 */
using UnityEngine;

public class WorkshopObj : MonoBehaviour {

    //----WorkShopWnd-----
    public WorkShopWnd m_WorkShopWnd;

	public UISprite m_book;
    public UILabel m_NAME;
    public UILabel m_Level;

    public UIDragPanelContents m_DragPanelContents;

    public GameObject m_LockObj;
    public UISprite m_BaseSprite;

    /// <summary>
    /// True when the shown data is only a placeholder for a tech the player has not learned.
    /// </summary>
    private bool m_bUnlearn;

    private TELRELIN.GameData._WORKSHOPDATA_ m_WorkShopData;

	void Start () {
        UIEventListener.Get(gameObject).onClick += OnClickEvt;
	}

    /// <summary>
    /// Needs both the parent window and data, so an entry that has not been filled yet ignores
    /// clicks.
    /// </summary>
    void OnClickEvt(GameObject go)
    {
        if (m_WorkShopWnd != null && m_WorkShopData != null)
        {
            m_WorkShopWnd.OpenWorkShopMenu(m_WorkShopData, m_bUnlearn);
        }
    }

    /// <summary>
    /// Returns 0 when no data is set, so empty entries sort as 0.
    /// </summary>
    public byte GetSortNum()
    {
        return (m_WorkShopData != null) ? m_WorkShopData.cSort : (byte)0;
    }

    public uint GetWorkShopDataID()
    {
        return (m_WorkShopData != null) ? m_WorkShopData.id : 0;
    }

    /// <summary>
    /// A techID of 0 means nothing is learned, so only the lock state is refreshed. If the current
    /// data is already that tech and learned, nothing changes.
    /// </summary>
    public void UpdateData()
    {
        if (m_WorkShopData == null)
        {
            return;
        }

        uint techID = GData.PlayerParams.GetMaxLevelTechID(m_WorkShopData.uTech);

        if (techID == 0 || (m_WorkShopData.id == techID && !m_bUnlearn))
        {
            if (techID == 0)
            {
                UpdateLockObj();
            }
            return;
        }

        TELRELIN.GameData._WORKSHOPDATA_ wsData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._WORKSHOPDATA_>.GetData(techID);

        if (wsData != null)
        {
            UpdateData(wsData, false);
        }
        else
        {
            // When the level ID has no data, the first entry of its hundred-block is shown as
            // unlearned; for example, 1205 becomes 1201.
            UpdateData(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._WORKSHOPDATA_>.GetData(techID / 100 * 100 + 1), true);
        }
    }

    public void UpdateData(TELRELIN.GameData._WORKSHOPDATA_ workShopData, bool bUnlearn)
    {
        if (workShopData == null)
        {
            return;
        }

        m_WorkShopData = workShopData;
        m_bUnlearn = bUnlearn;

        m_book.spriteName = "work_" + m_WorkShopData.pPic + "_on";
        m_NAME.text = workShopData.pName;

        if (!bUnlearn)
        {
            m_Level.text = workShopData.uLv.ToString();
            m_book.ChangeParentColor();
        }
        else
        {
            m_Level.text = "0";
            m_book.ChangeGray();
        }

        UpdateLockObj();
    }

    /// <summary>
    /// Learned techs have no lock and normal colors. Unlearned ones show the lock and gray only
    /// while CanLearnWorkShop refuses them.
    /// </summary>
    private void UpdateLockObj()
    {
        if (!m_bUnlearn)
        {
            NGUITools.SetActive(m_LockObj, false);
            m_BaseSprite.ChangeParentColor();
        }
        else if (!GData.PlayerParams.CanLearnWorkShop(m_WorkShopData.id))
        {
            NGUITools.SetActive(m_LockObj, true);
            m_BaseSprite.ChangeGray();
        }
        else
        {
            NGUITools.SetActive(m_LockObj, false);
            m_BaseSprite.ChangeParentColor();
        }
    }
}
