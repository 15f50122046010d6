using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Equipment upgrade window that MainScreen.OpenEquipUpgradeWnd opens for one hero's weapon or
/// armour and BackKeys closes. Written from its callers: the reinforcement items are chosen in
/// ItemSelectWnd (its reinforcement tab), a chosen item pressed again spends one more of it, the
/// cost, the odds and the points still open come from CalculationsData.SmithEquip, the upgrade
/// button sends C2M_SmithEquip2, and M2C_SmithEquip2Func hands the reply to ShowResult.
/// </summary>
public class EquipUpgradeWnd2 : GeneralWnd<EquipUpgradeWnd2>
{
    public DB_HERO_DATA m_HeroDBData = null;
    public byte cEquipType = 0;

    public UILabel m_EquipName;
    public UILabel[] m_HeroStatus;      // the hero's ATK, DEF, HP, CRIT with the gear
    public UILabel[] m_ReinStatus;      // the gear's points in ATK, DEF, HP, CRIT over their caps
    public UILabel m_CostMoney;
    public UILabel m_SuccessOdds;
    public UILabel m_ResultLabel;
    public UIGrid m_ItemGrid;
    public GameObject m_SelectBtn;
    public GameObject m_UpgradeBtn;

    // The chosen items and how many of each are spent.
    Dictionary<DB_ITEM_DATA, int> m_CostItems = new Dictionary<DB_ITEM_DATA, int>();

    void Start()
    {
        UIEventListener.Get(m_SelectBtn).onClick += OnClickSelectBtn;
        UIEventListener.Get(m_UpgradeBtn).onClick += OnClickUpgradeBtn;
    }

    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        m_HeroDBData = heroDBData;
        cEquipType = equipType;
        m_ResultLabel.text = string.Empty;
        SetCostItems(new DB_ITEM_DATA[0]);
        NGUITools.SetActive(gameObject, true);
    }

    /// <summary>
    /// Shows the gear, the hero's stats and, from SmithEquip, what the chosen items cost and their odds.
    /// </summary>
    void ShowData()
    {
        bool weapon = cEquipType == (byte)EquipWnd_Ver2.EquipType.WEAPON;
        _EQUIPDATA_ equipData = _EQUIPDATA_.GetData(weapon ? m_HeroDBData.uWeapon : m_HeroDBData.uArmor);
        m_EquipName.text = equipData == null ? string.Empty : equipData.pName;
        ProtoHero hero = new ProtoHero(m_HeroDBData);
        m_HeroStatus[0].text = hero.nATK.ToString();
        m_HeroStatus[1].text = hero.nDEF.ToString();
        m_HeroStatus[2].text = hero.nHPMax.ToString();
        m_HeroStatus[3].text = hero.fCRIT * 100f + "%";
        if (equipData != null)
        {
            m_ReinStatus[0].text = (weapon ? m_HeroDBData.uWReinATK : m_HeroDBData.uAReinATK) + "/" + equipData.uATKCap;
            m_ReinStatus[1].text = (weapon ? m_HeroDBData.uWReinDEF : m_HeroDBData.uAReinDEF) + "/" + equipData.uDEFCap;
            m_ReinStatus[2].text = (weapon ? m_HeroDBData.uWReinHP : m_HeroDBData.uAReinHP) + "/" + equipData.uHPCap;
            m_ReinStatus[3].text = (weapon ? m_HeroDBData.uWReinCRIT : m_HeroDBData.uAReinCRIT) + "/" + equipData.uCRITCap;
        }
        int nCostMoney;
        float fOdds;
        int nRein;
        List<_EQUIPDATA_.EffectType> emptyList;
        CalculationsData.SmithEquip(cEquipType, m_HeroDBData, m_CostItems, out nCostMoney, out fOdds, out nRein, out emptyList);
        m_CostMoney.text = string.Format(_STRINGDATA_.GetString(8621), nCostMoney);
        m_SuccessOdds.text = _STRINGDATA_.GetString(8641) + Mathf.RoundToInt(fOdds * 100f) + "%";
    }

    /// <summary>
    /// One of each chosen item, listed in the window's grid.
    /// </summary>
    void SetCostItems(DB_ITEM_DATA[] items)
    {
        m_CostItems.Clear();
        foreach (Transform child in m_ItemGrid.transform)
        {
            Object.Destroy(child.gameObject);
        }
        m_ItemGrid.transform.DetachChildren();
        foreach (DB_ITEM_DATA item in items)
        {
            m_CostItems[item] = 1;
            ItemObj.Create(m_ItemGrid.transform, new Vector3(0, 0, -5), item, OnClickCostItem).SelectNum(1);
        }
        m_ItemGrid.Reposition();
        ShowData();
    }

    void OnClickSelectBtn(GameObject go)
    {
        GData.soundManager.PlayClickNext();
        ItemSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), ItemSelectWnd.SelectType.CHECK, ItemMenu.SelectType.SelectReinforce, SetCostItems);
    }

    // A chosen item pressed again spends one more of it, back to one past what the bag holds.
    void OnClickCostItem(ItemObj itemObj)
    {
        int num = m_CostItems[itemObj.m_ItemDBData] + 1;
        if (num > itemObj.m_ItemDBData.uNum)
            num = 1;
        m_CostItems[itemObj.m_ItemDBData] = num;
        itemObj.SelectNum(num);
        ShowData();
    }

    void OnClickUpgradeBtn(GameObject go)
    {
        if (m_CostItems.Count == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString((uint)ItemSelectWnd.CantFindItemType.REINFORCE));
            return;
        }
        C2M_SmithEquip2 send = new C2M_SmithEquip2();
        send.lHeroUID = m_HeroDBData.lUniqID;
        send.cEquipType = cEquipType;
        send.lUpgradeItemUIDs = new long[m_CostItems.Count];
        send.nUpgradeItemCounts = new int[m_CostItems.Count];
        int i = 0;
        foreach (KeyValuePair<DB_ITEM_DATA, int> pair in m_CostItems)
        {
            send.lUpgradeItemUIDs[i] = pair.Key.lUniqID;
            send.nUpgradeItemCounts[i++] = pair.Value;
        }
        NetworkTask.PostPacket(send);
    }

    /// <summary>
    /// The reply: the points gained in each stat (uUpgradeStatus holds one effect type a point) and
    /// the hero's new stats, or the refusal's text; the spent items are chosen anew.
    /// </summary>
    public void ShowResult(M2C_SmithEquip2 recv)
    {
        if (recv.cResult != (byte)M2C_SmithEquip2.Result.SUCCESS)
        {
            uint text = recv.cResult == (byte)M2C_SmithEquip2.Result.NO_MONEY_CAN_PAY ? 1214u : recv.cResult == (byte)M2C_SmithEquip2.Result.ITEM_ERROR ? 1249u : 1248u;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(text));
            return;
        }
        m_HeroDBData = recv.dbHeroData;
        int[] gained = new int[4];
        foreach (uint effect in recv.uUpgradeStatus)
        {
            if (effect >= (uint)_EQUIPDATA_.EffectType.HP && effect <= (uint)_EQUIPDATA_.EffectType.CRIT)
                gained[effect - 1]++;
        }
        // The effect types run HP, ATK, DEF, CRIT; the strings 1242-1245 ATK, DEF, HP, CRIT.
        m_ResultLabel.text = _STRINGDATA_.GetString(1242) + " +" + gained[1] + "  " + _STRINGDATA_.GetString(1243) + " +" + gained[2] + "  "
            + _STRINGDATA_.GetString(1244) + " +" + gained[0] + "  " + _STRINGDATA_.GetString(1245) + " +" + gained[3];
        SetCostItems(new DB_ITEM_DATA[0]);
    }
}
