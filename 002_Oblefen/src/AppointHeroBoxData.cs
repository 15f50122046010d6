/*
 * A detail popup for one hero picked in HeroAppointWnd: SetData fills its labels and sprites from
 * a hero row, and its two buttons either dismiss it or send the request to open the appoint box
 * with that hero. Both paths show the back button again and re-enable the hero-ball colliders that
 * HeroAppointWnd turned off when it opened this popup. The item ID comes from ItemDataWnd and the
 * hero ID from HeroAppointWnd, so both windows must exist when a button is pressed.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class AppointHeroBoxData : GeneralWnd<AppointHeroBoxData>
{
	public GameObject m_ReceiveButton;
	public GameObject m_CancelButton;
	public GameObject m_HeroObj;
	//  hero data label&pic
	public UILabel m_HeroName;
	public UILabel m_HeroCost;
	public UILabel m_HeroHP;
	public UILabel m_HeroATK;
	public UILabel m_HeroDEF;
	public UILabel m_HeroCTRL;
	public UISprite m_HeroPic;
	public UISprite m_HeroRankPic;
	public UISprite m_HeroJob;
	public UISpriteAnimation m_HeroAni;
	// Use this for initialization
	void Start()
	{
		// Each button is wired only if the prefab assigns it.
		if(m_CancelButton != null)
		{
			UIEventListener.Get(m_CancelButton.gameObject).onClick = CloseAppointWnd;
		}
		if(m_ReceiveButton != null)
		{
			UIEventListener.Get(m_ReceiveButton.gameObject).onClick = UseAppoitHeroBox;
		}
	}
	void CloseAppointWnd(GameObject obj)
	{
		BackKeys.self.m_BackBtn.gameObject.SetActive(true);
		DestroyWnd();
		HeroAppointWnd.m_Self.OpenCollider();
	}

	void UseAppoitHeroBox (GameObject obj)
	{
		// An item ID of zero means no box is selected, so nothing is sent.
		if(ItemDataWnd.m_Self.m_ItemID == 0)
			return;
		if(ItemMenu.m_Self != null)
		{
			// Saves the item list's current scroll height into ItemMenu.m_FocusY before the
			// request goes out.
			ItemMenu.m_Self.m_FocusY = ItemMenu.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;
		}
		NetworkTask.PostPacket(new C2M_UseAppointHeroBox()
		                       {
			AppointHeroBoxID = ItemDataWnd.m_Self.m_ItemID,
			ChoiceHeroID = HeroAppointWnd.m_Self.m_ChoiceHeroID
		});
		// Unlike the cancel path, this path does not destroy the window.
		BackKeys.self.m_BackBtn.gameObject.SetActive(true);
		HeroAppointWnd.m_Self.OpenCollider();
	}

	public void SetData(_HERODATA_ heroData)
	{
		if(heroData == null)
		{
			// A missing hero row shows alert text 8707 and leaves every widget unset.
			AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1300),_STRINGDATA_.GetString(8707),null,false);
			return;
		}
		m_HeroName.text = heroData.pName;
		m_HeroCost.text = heroData.uCost.ToString();
		m_HeroHP.text = heroData.nHP.ToString();
		m_HeroATK.text = heroData.nATK.ToString();
		m_HeroDEF.text = heroData.nDEF.ToString();
		// Crit is stored as a fraction and shown as a percent, e.g. 0.25 shows "25%".
		m_HeroCTRL.text = (heroData.fCRIT*100).ToString() +"%";
		m_HeroRankPic.spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
		_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(heroData.uPicid);
		// Storing the group ID as the object's name lets SetPicActive look this group up again
		// from the sprite alone.
		m_HeroPic.gameObject.name = heroGroupData.id.ToString();
		// The path names the first frame of the SD sprite set; SetPicActive later animates the
		// whole "w-" series.
		string path = heroGroupData.uSDPicID + "w-00";
		m_HeroPic.LoadAndSetIconExbyCharaSDPic(path,heroGroupData.pPicPath,SetPicActive,m_HeroPic,true,true);
		// Attribute values other than 1, 2 and 3 leave the job icon as it was.
		switch(heroData.cAttrib)
		{
		case 1:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R","ui_common01");
			break;
		case 2:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G","ui_common01");
			break;
		case 3:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B","ui_common01");
			break;
		}
	}
	void SetPicActive(object obj)
	{
		UISprite sprite = obj as UISprite;
		UISpriteAnimation spriteAnimation = sprite.gameObject.GetComponent<UISpriteAnimation>();
		if(obj == null)
		{
			return;
		}
		_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(Convert.ToUInt32(sprite.gameObject.name));
		spriteAnimation.namePrefix = heroGroupData.uSDPicID +"w-";
		// Frames cycle at 8 per second and repeat.
		spriteAnimation.framesPerSecond = 8;
		spriteAnimation.loop = true;
		NGUITools.SetActive(spriteAnimation.gameObject,true);
	}
}
