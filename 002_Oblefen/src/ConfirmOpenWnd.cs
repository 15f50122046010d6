/*
 * A confirmation popup for opening a treasure item with a key item: Create builds it, and Init
 * shows the key's name, the key count and a text naming both items, and keeps the unique IDs of
 * both. Confirm posts a C2M_UseItem for one use and closes through the back-key stack; cancel and
 * a tap on the background close the same way. SetItemData reuses the popup to show any item's
 * details and slides it in. The drop button, when shown, opens an ItemDropWnd for that item.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
public class ConfirmOpenWnd : GeneralWnd<ConfirmOpenWnd> 
{
	public TweenPosition m_Tween;
    public UILabel m_ItemName;
    public UILabel m_Comment;
	public UILabel m_UIKeyNum;
    public UISprite m_Icon;
    /// <summary>
    /// Item ID of the key, set by Init.
    /// </summary>
    public uint m_OpenKey;
	public uint m_uKeyNum;
	public long m_keyUniqID;
	public long m_traUniqID;
	public GameObject m_ConfirmBtn;
	public UILabel m_ConfirmBtnLabel;
	public UISprite m_ConfirmBtnSprite;
	public GameObject m_CancelBtn;
	public UILabel m_CancelBtnLabel;
	public UISprite m_CancelBtnSprite;
	public _ITEMDATA_ m_ItemData;
	public GameObject[] m_ItemDataObject;
	public GameObject m_BackgroundClick;
	public GameObject m_ItemDropBtn;
	/// <summary>
	/// Static, so it is shared by every instance; the drop button shows only while this is true and
	/// the item has drop maps.
	/// </summary>
	private static bool bItemDropTip = false;

    void Start()
    {
        UIEventListener.Get(this.m_ConfirmBtn).onClick = OpenBox;
        UIEventListener.Get(m_CancelBtn).onClick = Close;
        UIEventListener.Get(m_ItemDropBtn).onClick = ClickItemDropObj;
        UIEventListener.Get(m_BackgroundClick).onClick = Close;
    }
    public static ConfirmOpenWnd Create(Transform Parent, Vector3 Pos, _ITEMDATA_ key, uint keyNum,_ITEMDATA_ treasure,long kUniqueID, long tUniqueID)
    {
		ConfirmOpenWnd newWnd = ConfirmOpenWnd.Create("ConfirmOpenWnd","ResGUI/ItemWnd/",false);
		newWnd.transform.parent = Parent;
		newWnd.transform.localPosition = Pos;
		NGUITools.SetActive(newWnd.gameObject,true);
        // 初始化
        newWnd.Init(kUniqueID, tUniqueID,keyNum, key, treasure);
        return newWnd;
    }
    public void Init(long kUniqueID, long tUniqueID,uint keyNum,_ITEMDATA_ iKey,_ITEMDATA_ iTreasure)
    {
        this.m_ItemName.text = iKey.pName;
		m_UIKeyNum.text = "x" + keyNum.ToString();

		// The key's comment, a blank line, then text 9601 formatted with the key name as {0} and
		// the treasure name as {1}.
		this.m_Comment.text = iKey.pComment + '\n'+'\n' + string.Format(_STRINGDATA_.GetString(9601),iKey.pName,iTreasure.pName);
		this.m_uKeyNum = keyNum;
		this.m_OpenKey = iKey.id;
		m_traUniqID = tUniqueID;
		m_keyUniqID = kUniqueID;

		this.m_ItemData = iKey;
		this.m_Icon.LoadAndSetIconExbyItemIcon(iKey.pIcon,iKey.pPath);

		this.m_CancelBtnLabel.text = _STRINGDATA_.GetString(27); 
		if(m_uKeyNum > 0 )
		{

		}
		else if(m_uKeyNum == 0)
		{
			// With no keys the count turns red and the confirm button takes the black sprite;
			// OpenBox also ignores the press in this case.
			m_UIKeyNum.color = Color.red;
			m_ConfirmBtnSprite.LoadAndSetIconExbyAtlas("BtnBlack","ui_common01");
		}
    }
	void ClickItemDropObj(GameObject Obj)
	{
		Vector3 tarPos = Vector3.zero;
		tarPos.y += gameObject.transform.localPosition.y;
		// Places the drop window at this window's height and 550 lower on z than this window.
		tarPos.z = gameObject.transform.localPosition.z - 550;
		ItemDropWnd dropWnd = ItemDropWnd.Create(ConfirmOpenWnd.m_Self.transform.parent,tarPos);
		dropWnd.Init();
		dropWnd.SetData(m_ItemData);
		// Registers the new drop window with MainScreen's back keys, paired with the ITEM_TIP_WND
		// type.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_TIP_WND,BackKeys.BackBtnType.ITEM_DROP_WND);
	}
	public void SetItemData(_ITEMDATA_ itemData)
	{
		// Shows every object in m_ItemDataObject before refilling the widgets from itemData.
		for(int i = 0 ; i < m_ItemDataObject.Length;i++)
		{
			m_ItemDataObject[i].SetActive(true);
		}
		this.m_ItemData = itemData;
		m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
		m_ItemName.text = m_ItemData.pName;
		m_Comment.text = m_ItemData.pComment;
		SetDropBtn();
		// Plays the tween forward to bring the panel in.
		m_Tween.Play(true);
	}

	void SetDropBtn()
	{
		if( m_ItemData.cDropMap.Count >0 && bItemDropTip)
			m_ItemDropBtn.SetActive(true);
		else
			m_ItemDropBtn.SetActive(false);
	}
    void OpenBox(GameObject go)
    {
		// A zero key count makes the confirm button do nothing.
		if(m_uKeyNum != 0)
		{
			this.SendUseItem();
			Close(go);
			return;
		}
	}

	void Close(GameObject go)
	{
		MainScreen.self.m_BackKeys.PlayBack(go);
	}

    public void SendUseItem()
    {
		NetworkTask.PostPacket(new C2M_UseItem()
		                       {
									lUniqID = m_traUniqID, 
									keyUniqID = m_keyUniqID,
			   						uUseNum = 1
		});
        // Destroys the popup right after posting, before OpenBox goes on to call Close.
        GeneralWnd<ConfirmOpenWnd>.DestroyWnd();
    }
}
