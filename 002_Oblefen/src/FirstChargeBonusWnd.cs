/*
 * Shows the first-charge reward page inside the event carousel. ObjShow(true) runs Init, which
 * fills up to three reward icons from special-item record 80000005 the first time, and then
 * ResetBonus, which picks one of three states from the player's total points and an lFlag bit. The
 * accept button only posts a request, and clicking an icon opens an item tip for the matching
 * record entry.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;

public class FirstChargeBonusWnd : GeneralWnd<FirstChargeBonusWnd>
{
    public UIButton m_AcceptBtn;
    public UILabel m_LabelContent;
    public UISprite m_EndMarkPic;
    public UISprite[] m_RewardItemIcons;
    public UILabel[] m_RewardItemNum;
    public GameObject m_FinishIcon;

    private bool m_bInit;

	void Start ()
    {
        // Swaps the end mark to a sprite from the uiWordForTI atlas when CheckCountry_TI is true.
        if (GData.CheckCountry_TI())
        {
            m_EndMarkPic.LoadAndSetIconExbyAtlas("complete_ti", "uiWordForTI", true);
        }
		UIEventListener.Get(m_AcceptBtn.gameObject).onClick += AcceptBonus;
        foreach (var item in m_RewardItemIcons)
        {
            UIEventListener.Get(item.gameObject).onClick += ClickItem;
        }
	}
    private void Init()
    {
        if (!m_bInit)
        {
            TELRELIN.GameData._SPECIALITEMDATA_ data = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(80000005u);
            for (int i = 0; i < 3; i++)
            {
                // A slot whose item id has no item data is hidden, icon and label together. The
                // label shows the item name.
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)data.nItem[i]);
                if (itemData != null)
                {
                    m_RewardItemIcons[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
                    m_RewardItemNum[i].text = itemData.pName;
                }
                else
                {
                    m_RewardItemIcons[i].gameObject.SetActive(false);
                    m_RewardItemNum[i].gameObject.SetActive(false);
                }
            }
            

            m_bInit = true;
        }
        ResetBonus();
    }

    private void AcceptBonus(GameObject go)
    {
        // Sends the claim request; nothing on this page changes until ResetBonus runs again.
        C2M_GetFirstChargeBonus post = new C2M_GetFirstChargeBonus();
        NetworkTask.PostPacket(post);
    }

    public void ResetBonus()
    {
        // Zero total points shows the prompt with neither the button nor the finish icon.
        // Otherwise the lFlag bit decides: clear shows the accept button, set shows the finish
        // icon.
        if (GData.PlayerParams.m_SelfData.nTotalPoints == 0)
        {
            //请使用钻石充值完成第一次充值，再来领取奖励吧！
            m_LabelContent.text = _STRINGDATA_.GetString(7705);
            m_AcceptBtn.gameObject.SetActive(false);
            m_FinishIcon.gameObject.SetActive(false);

        }
        else if((GData.PlayerParams.m_SelfData.lFlag & 0x4000000000000000L) == 0)
        {
            //您已成为本游戏的VIP会员，请领取您的VIP特别奖励吧！
            m_LabelContent.text = _STRINGDATA_.GetString(7704);
            m_AcceptBtn.gameObject.SetActive(true);
            m_FinishIcon.gameObject.SetActive(false);
        }
        else
        {
            //恭喜您成为本游戏的VIP会员~继续完成其他游戏任务以获取更多奖励吧！
            m_LabelContent.text = _STRINGDATA_.GetString(7703);
            m_AcceptBtn.gameObject.SetActive(false);
            m_FinishIcon.gameObject.SetActive(true);
            // Refreshes the carousel badges, which test the same bit for FIRST_CHARGE_BONES_WND.
            // EventWnd.m_Self must exist at this point.
            EventWnd.m_Self.EventStatusText();
        }
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            GData.soundManager.PlayLvUpTake();
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void ClickItem(GameObject obj)
    {
        UISprite tempSprite = obj.GetComponent<UISprite>();
        // Maps the clicked sprite back to its slot index, so the tip shows the nItem entry at the
        // same position.
        ClickItem(System.Array.IndexOf(m_RewardItemIcons, tempSprite));
    }
    private void ClickItem(int i)
    {
        TELRELIN.GameData._SPECIALITEMDATA_ specialData = null;
        specialData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(80000005u);
        if (specialData == null)
            return;

        MainScreen.self.OpenItemTip((uint)specialData.nItem[i]);
    }
}
