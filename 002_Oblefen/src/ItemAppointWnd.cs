/*
 * Shows a list of items to choose from for the item currently open in ItemDataWnd, and sends the
 * player's choice to the server. The list comes either from the item's special-item data
 * (UpdateItemData, run in Start for type 20) or from EQUIP_BUFF_SPEC_DATA entries passed in
 * (UpdateItemDataBySkill). Each created ItemAppointObj reports clicks to ClickItem. ClickItem
 * keeps the single selection in m_Target and m_ChoiceItemID and fills the name and detail labels.
 * The receive button then posts one of two packets, depending on whether the selection has a spec
 * comment.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class ItemAppointWnd : GeneralWnd<ItemAppointWnd> {

	public UILabel m_ItemName;
	public UILabel m_ItemDetail;
	public UIGrid m_Grid;
	public GameObject m_ReceiveButton;
	public GameObject m_CancelButton;
	public List<ItemAppointObj> m_ItemObjList = new List<ItemAppointObj>();
	public ItemAppointObj m_Target;
	
	public uint m_CheckID;
	public uint m_ChoiceItemID;

	public GameObject m_LP;
	public UILabel m_LPLabel;
	public GameObject m_Status;
	public UISprite m_StatusSprite;
	public UILabel m_StatusLabel;

	void Start () {
		// With no item open, this shows an alert and returns before the buttons are wired, so
		// neither button responds.
		if (ItemDataWnd.m_Self.m_ItemID == 0) {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707), null, false);
			return;
		}
		_ITEMDATA_ ItemData = _ITEMDATA_.GetData(ItemDataWnd.m_Self.m_ItemID);
		// Only type 20 builds the list here; for other types the grid stays empty until
		// UpdateItemDataBySkill is called.
		if (ItemData.cType == 20) {
			UpdateItemData();
		}
		if (m_CancelButton != null)
			UIEventListener.Get (m_CancelButton.gameObject).onClick = CloseAppointWnd;
		if (m_ReceiveButton != null)
			UIEventListener.Get (m_ReceiveButton.gameObject).onClick = UseAppoitItemBox;

		m_ItemDetail.text = _STRINGDATA_.GetString (8708);

		m_LP.SetActive (false);
		m_Status.SetActive (false);
	}

	void CloseAppointWnd(GameObject obj) {
		MainScreen.self.m_BackKeys.PlayBack(null);
	}

	void UseAppoitItemBox (GameObject obj) {
		if (ItemDataWnd.m_Self.m_ItemID == 0) {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707), null, false);
			return;
		}

		// Nothing is chosen yet; only ClickItem sets this value.
		if (m_ChoiceItemID == 0)
			return;

		// Stores the ItemMenu list's current scroll y in m_FocusY before the request is sent.
		if (GeneralWnd<ItemMenu>.m_Self != null) {
			GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel> ().panel.transform.localPosition.y;
		}

		// An empty spec comment sends the plain box-use packet with the chosen item id; otherwise
		// the skill packet also carries the entry's m_SpecDataID.
		if (m_Target.m_SpecComment == string.Empty) {
			TELRELIN.NetworkTasks.NetworkTask.PostPacket (new C2M_UseAppointItemBox () {
				AppointItemBoxID = ItemDataWnd.m_Self.m_ItemID,
				ChoiceItemID = m_ChoiceItemID,
			});
		} else {
			TELRELIN.NetworkTasks.NetworkTask.PostPacket (new C2M_GetSkillBall () {
				uItemID = ItemDataWnd.m_Self.m_ItemID,
				uGetSkillBallID = m_ChoiceItemID,
				uGetSkillDataID = m_Target.m_SpecDataID,
			});
		}
	}

	public void UpdateItemData() {

		// Destroy only takes effect at the end of the frame, so the children are still counted
		// during the loop; DetachChildren empties the grid at once so the reposition sees only the
		// new entries.
		if (m_Grid.transform.childCount != 0) {
			for (int i = 0; i < m_Grid.transform.childCount; i++) {
				GameObject depobj = m_Grid.transform.GetChild (i).gameObject;
				Destroy (depobj);
			}
			m_Grid.gameObject.transform.DetachChildren ();
		}

		m_ItemObjList.Clear ();

		_ITEMDATA_ ItemData = _ITEMDATA_.GetData (ItemDataWnd.m_Self.m_ItemID);
		_SPECIALITEMDATA_ SpecData;
		// The item's nSPVal selects the special-item record, whose nItem array lists the item ids
		// to choose from; zero ids are skipped.
		SpecData = _SPECIALITEMDATA_.GetData ((uint)ItemData.nSPVal);
		int i2 = 1;
		foreach (int i in SpecData.nItem) {
			if (i != 0) {
				ItemAppointObj Obj;
				// Every entry gets the same start position; the grid lays them out once
				// repositionNow is set.
				Obj = ItemAppointObj.Create (m_Grid.transform, new Vector3 (-232, 108 - 0, -1), (uint)i, new ItemAppointObj.ClickItem (ClickItem));
				m_ItemObjList.Add (Obj);
				i2++;
			}
		}

		m_Grid.repositionNow = true;
		m_Grid.sorted = true;
	}

	public void UpdateItemDataBySkill(EQUIP_BUFF_SPEC_DATA[] specDatas) {

		if (m_Grid.transform.childCount != 0) {
			for (int i = 0; i < m_Grid.transform.childCount; i++) {
				GameObject depobj = m_Grid.transform.GetChild (i).gameObject;
				Destroy (depobj);
			}
			m_Grid.gameObject.transform.DetachChildren ();
		}

		m_ItemObjList.Clear ();

		// Null slots in the array are skipped.
		foreach (EQUIP_BUFF_SPEC_DATA specData in specDatas) {
			if (specData != null) {
				ItemAppointObj obj;
				obj = ItemAppointObj.Create (m_Grid.transform, new Vector3 (-232, 108 - 0, -1), specData, new ItemAppointObj.ClickItem (ClickItem));
				m_ItemObjList.Add (obj);
			}
		}

		m_Grid.repositionNow = true;
		m_Grid.sorted = true;
	}

	void ClickItem(ItemAppointObj Obj) {
		// Only one entry stays selected: the previous target is deselected before the new one is
		// stored.
		if (m_Target != null)
			m_Target.CancelSelect ();
		m_Target = Obj;

		m_ChoiceItemID = m_Target.m_ItemID;
		m_Target.Select ();

		_ITEMDATA_ ItemData = _ITEMDATA_.GetData (m_Target.m_ItemID);
		m_ItemName.text = ItemData.pName;
		m_LP.SetActive (false);
		m_Status.SetActive (false);
		// Detail text order: a spec comment first, then the gift text with LP and stat range for
		// types 15 to 19, else the item's own comment.
		if (!string.IsNullOrEmpty (m_Target.m_SpecComment)) {
			m_ItemDetail.text = m_Target.m_SpecComment;
		} else if (CheckGiftType (ItemData.cType)) {
			m_ItemDetail.text = _STRINGDATA_.GetString (1321);
			if (ItemData.iGoodPoint != 0) {
				m_LP.SetActive (true);
				// The value is divided by 10 for display, so an iGoodPoint of 25 is shown as 2.5.
				m_LPLabel.text = string.Format(_STRINGDATA_.GetString (1322), ItemData.iGoodPoint/10f);
			} else {
				m_LP.SetActive (false);
			}

			if (ItemData.iNumerical != 0) {
				m_Status.SetActive (true);
				// Types 15 to 19 each load their stat icon from the ui13 atlas.
				switch (ItemData.cType) {
				case 15:
					m_StatusSprite.LoadAndSetIconExbyAtlas ("INT", "ui13", true);
					break;
				case 16:
					m_StatusSprite.LoadAndSetIconExbyAtlas ("EDU", "ui13", true);
					break;
				case 17:
					m_StatusSprite.LoadAndSetIconExbyAtlas ("STR", "ui13", true);
					break;
				case 18:
					m_StatusSprite.LoadAndSetIconExbyAtlas ("DEX", "ui13", true);
					break;
				case 19:
					m_StatusSprite.LoadAndSetIconExbyAtlas ("APP", "ui13", true);
					break;
				}
				int len = 1; 
				// Shows the value plus or minus one, so an iNumerical of 5 gives 4 and 6.
				m_StatusLabel.text = string.Format(_STRINGDATA_.GetString (1323), ItemData.iNumerical - len, ItemData.iNumerical + len);
			} else {
				m_Status.SetActive (false);
			}
		} else {
			m_ItemDetail.text = ItemData.pComment;
		}
	}

	/// <summary>
	/// Returns true only for types 15 to 19, the same set the icon switch handles.
	/// </summary>
	public bool CheckGiftType(byte type) {
		return type == 15 || type == 16 || type == 17 || type == 18 || type == 19;
	}
}
