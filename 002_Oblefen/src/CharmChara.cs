/*
 * Builds one character card for the charm shop. Create loads the card prefab, adds this component,
 * names it after the product ID and places it under a parent. SetData must run afterwards: it
 * resolves the shop item to a special-item record and then to a hero record, and requests the
 * standing picture. When the picture has loaded, the callback receives the ProtoHero built in
 * SetData and uses its group data to place the sprite and add the face effect.
 */
using UnityEngine;
using System;
using Oblefen.Tasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

public class CharmChara : MonoBehaviour
{
	public CharmCharaObj m_Base;
	
	public DB_SHOP_ITEM_DATA m_ShopData;
	public _SPECIALITEMDATA_ m_SpecialItemData;
	public _HERODATA_ m_HeroData;
	
	public static CharmChara Create(Transform Parent, Vector3 Pos, DB_SHOP_ITEM_DATA ShopData)
	{
		CharmChara Obj = GData.dataLoadManager.LoadObject("CharmCharaObj", "ResGUI/CharmShopWnd/").AddComponent<CharmChara>();
		
		Obj.name = ShopData.uShopProductID.ToString();
		
		Obj.transform.parent = Parent;
		Obj.transform.localPosition = Pos;
		
		NGUITools.SetActive(Obj.gameObject, true);
		
		return Obj;
	}
	
	public void SetData(DB_SHOP_ITEM_DATA ShopData)
	{
        m_Base = GetComponent<CharmCharaObj>();

        m_ShopData = ShopData;
        m_SpecialItemData = _SPECIALITEMDATA_.GetData(m_ShopData.uShopItemID);
        // The hero ID comes from the first entry of the special item's nItem array, so that record
        // must hold at least one entry.
        m_HeroData = _HERODATA_.GetData((uint)m_SpecialItemData.nItem[0]);
        ProtoHero Hero = new ProtoHero(m_HeroData.id, 1, CTeamPos.None);
		
        m_Base.m_HeroStand.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic((uint)m_SpecialItemData.nItem[0],false) , SetChangeHeroStandIcon, Hero);
	}
	
	private void SetChangeHeroStandIcon(object obj)
    {
        ProtoHero Hero = obj as ProtoHero;
        if (Hero != null)
        {
            m_Base.m_HeroStand.pivot = UIWidget.Pivot.TopLeft;
            // The position is a fixed base of (0,-525) plus the group's centre; for example, a
            // centre of (40,20) gives (40,-505,0).
            m_Base.m_HeroStand.transform.localPosition = new Vector3(0, -525, 0) + new Vector3(Hero.GroupData.nCenterX, Hero.GroupData.nCenterY, 0);

            HeroDetailWnd.SetFaceEffect(Hero.XmlData, m_Base.m_HeroStand.transform.parent, new Vector3(0, -125, -110), true);
        }

        // Only rank 10 heroes of the MAGIC_AWAKENING type get a 3-pixel outline. The other rank
        // types leave the sprite unchanged.
        if (Hero.XmlData.cRank == 10)
        {
            switch (Hero.XmlData.cRankType)
            {
                case (Byte)_HERODATA_.RankType.NORMAL:
                    break;

                case (Byte)_HERODATA_.RankType.NORMAL_AWAKENING:
                    break;

                case (Byte)_HERODATA_.RankType.MAGIC_AWAKENING:
                    m_Base.m_HeroStand.effectStyle = UISprite.Effect.Outline;
                    m_Base.m_HeroStand.effectDistance = new Vector2(3, 3);
                    break;
            }
        }
    }
}
