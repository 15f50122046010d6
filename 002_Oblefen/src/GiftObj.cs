/*
 * Builds one reward icon for the mail and gift box screens. Create loads the prefab, parents and
 * scales it, and stores the reward kind, id, amount, claimed flag and special picture code. It
 * then shows the object only if SetData could draw it, so every field must be set before SetData
 * runs. Clicking the icon opens an item tip only when the special picture code is 0.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class GiftObj : MonoBehaviour {

	public UISprite m_BG;
	public UISprite m_Pic;
	public UILabel m_Num;

    public GameObject m_PicObj;

	public uint m_lID;

	public long m_lNum;

	/// <summary>
	/// Chooses the branch in SetData: true draws an item or currency frame, while false looks up
	/// hero data by m_lID.
	/// </summary>
	public bool m_aType;//true = Item, false = Captain

	/// <summary>
	/// When true, both branches of SetData show a stamp picture instead of the reward picture.
	/// </summary>
	public bool m_bIsGet;

    /// <summary>
    /// 0:不显示特殊图片1:金币2:结晶石3:免战牌4:远征令
    /// </summary>
    public	int m_bSpecialPic;
	
	public static GiftObj Create(Transform Parent, Vector3 Pos, bool aType, uint lID, long lNum = 0, bool bIsGet = false, int bSpecialPic = 0)
	{
        GiftObj Obj = GData.dataLoadManager.LoadObject("GiftObj", "ResGUI/MailWnd/").GetComponent<GiftObj>();
		Obj.transform.parent = Parent;
		Obj.transform.localPosition = Pos;
        Obj.transform.localScale = new Vector3(0.85f,0.85f, 1.0f);
		Obj.m_aType = aType;
		Obj.m_lID = lID;
		Obj.m_lNum = lNum;
		Obj.m_bIsGet = bIsGet;
		Obj.m_bSpecialPic = bSpecialPic;
        // A failed lookup leaves the object in the scene but inactive, and it is still returned,
        // so callers get a non-null object either way.
        Obj.gameObject.SetActive(Obj.SetData());
		UIEventListener.Get(Obj.gameObject).onClick += Obj.ClickItem;
		return Obj;
	}
	
	/// <summary>
	/// Returns false only for an unclaimed item with code 0 whose m_lID has no item row, or for a
	/// hero id with no hero row. A claimed item never looks up its data, so it returns true even
	/// for an unknown id.
	/// </summary>
	public bool SetData()
	{
		TELRELIN.GameData._ITEMDATA_ Data = null;
		TELRELIN.GameData._HERODATA_ HData = null;
   
		if(m_aType)
		{
			m_BG.LoadAndSetIconExbyAtlas("Item_Background","ui07", true);
			
			if(m_bIsGet)
			{
                if (GData.CheckCountry_TI())
                {
                    m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI", true);
                }
                else
                {
				    m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp","ui06", true);                                        
                }
			}
			else
			{
				switch (m_bSpecialPic)
				{
					case 0:	//No Special
						{
							Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_lID);
							if(Data == null)
							{
								return false;
							}    
							m_Pic.LoadAndSetIconExbyItemIcon(Data.pIcon, Data.pPath, null, null);    
							break;
						}
					case 1: //Money
						{
							m_Pic.LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01", true); 
							break;	
						}
					case 2: //Crystal Stone
						{
							m_Pic.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01", true);
							break;
						}					
					case 3: //免战牌
						{
							m_Pic.LoadAndSetIconExbyAtlas("PVPIcon", "ui_common01", true);
							break;
						}
					case 4: //远征令
						{
							m_Pic.LoadAndSetIconExbyAtlas("ExpeditionIcon", "ui09", true);
							break;
						}
                    case 5://Link
						{
							m_Pic.LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01", true);
							break;
						}
                    case 6://Charm
						{
							m_Pic.LoadAndSetIconExbyAtlas("charmIcon", "ui_common01", true);
							break;
						}
					default:
						break;
				}
			}
		}
		else if (m_aType == false)
		{
			HData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(m_lID);
			if(HData == null)
			{
				return false;
			}
			
			m_BG.LoadAndSetIconExbyAtlas("treasure_box_frame","ui05", true);
			
			if(m_bIsGet)
			{
                if (GData.CheckCountry_TI())
                {
                    m_Pic.LoadAndSetIconExbyAtlas("Finish_ti", "uiWordForTI", true);
                }
                else
                {
				    m_Pic.LoadAndSetIconExbyAtlas("attaendancebook_stamp","ui06", true);  
                }
			}
			else
			{ 
                // The group data is found through the hero's uPicid rather than its id, and it
                // supplies the ball frame path drawn around the character picture.
                TELRELIN.GameData._HEROGROUPDATA_ hero1 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(HData.uPicid);

                string path = GData.PlayerParams.GetGroupCharaPic(HData.id);

                m_Pic.LoadAndSetIconExbyMercBall(path, hero1.pBallPath);
                m_PicObj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			}
		}
		
		// An item amount of 250 shows as x250, while heroes prefix the amount with a localized
		// string. An amount of zero clears the label.
		if(m_lNum != 0)
		{
			if(m_aType)
			{
				m_Num.text = "x" + m_lNum;
			}
			else
			{
				m_Num.text = _STRINGDATA_.GetString(177)+m_lNum;
			}
		}
		else
		{
			m_Num.text = string.Empty;
		}
		return true;
	}
	
	void ClickItem(GameObject go)
	{
		// Currency and token icons carry id 0, so only plain items and heroes reach the tip, and
		// both use the same item tip call with m_lID.
		if(m_bSpecialPic != 0)
		{
			return;
		}
        MainScreen.self.OpenItemTip(m_lID);
	}
}
