using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Upgrade screen of one hero's weapon (equipType 1) or armor (2), opened by
/// MainScreen.OpenEquipUpgradeWnd: shows the piece and its reinforcement, and the upgrade button
/// sends C2M_SmithEquip2 with every smith item of the piece's colour the player holds.
/// </summary>
public class EquipUpgradeWnd2 : GeneralWnd<EquipUpgradeWnd2>
{
    public UILabel m_EquipName;
    public UILabel m_EquipRank;
    public UISprite m_EquipIcon;
    public GameObject m_UpgradeBtn;

    private DB_HERO_DATA m_HeroDBData;
    private byte m_cEquipType;
    private _EQUIPDATA_ m_EquipData;

    void Start()
    {
        UIEventListener.Get(m_UpgradeBtn).onClick = OnClickUpgrade;
    }

    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        m_HeroDBData = heroDBData;
        m_cEquipType = equipType;
        m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equipType == 2 ? heroDBData.uArmor : heroDBData.uWeapon);
        if (m_EquipData == null)
        {
            return;
        }
        m_EquipName.text = m_EquipData.pName;
        m_EquipRank.text = m_EquipData.cRank.ToString();
        m_EquipIcon.LoadAndSetIconExbyItemIcon(m_EquipData.pIcon, m_EquipData.pPath, null, null);
    }

    private void OnClickUpgrade(GameObject go)
    {
        if (m_HeroDBData == null || m_EquipData == null)
        {
            return;
        }
        // Smith items come in three colours (types SMITH_R, SMITH_G, SMITH_B) matching the
        // equipment attribute 1 to 3.
        byte cSmithType = (byte)((byte)_ITEMDATA_.Type.SMITH_R + m_EquipData.cAttrib - 1);
        List<long> uids = new List<long>();
        List<int> counts = new List<int>();
        foreach (DB_ITEM_DATA item in GData.PlayerParams.m_ItemDatas.Values)
        {
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uXID);
            if (itemData != null && itemData.cType == cSmithType && item.uNum > 0)
            {
                uids.Add(item.lUniqID);
                counts.Add((int)item.uNum);
            }
        }
        if (uids.Count == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5252));
            return;
        }
        NetworkTask.PostPacket(new C2M_SmithEquip2
        {
            lHeroUID = m_HeroDBData.lUniqID,
            cEquipType = m_cEquipType,
            lUpgradeItemUIDs = uids.ToArray(),
            nUpgradeItemCounts = counts.ToArray()
        });
    }
}
