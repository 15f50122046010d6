using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Equipment upgrade window that MainScreen.OpenEquipUpgradeWnd opens for one hero's weapon or
/// armour and BackKeys closes. Written from those callers: Init keeps the hero and the equip slot
/// the window works on and shows it.
/// </summary>
public class EquipUpgradeWnd2 : GeneralWnd<EquipUpgradeWnd2>
{
    public DB_HERO_DATA m_HeroDBData = null;
    public byte cEquipType = 0;

    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        m_HeroDBData = heroDBData;
        cEquipType = equipType;
        NGUITools.SetActive(gameObject, true);
    }
}
