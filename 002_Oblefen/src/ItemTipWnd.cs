/*
 * Shows a tooltip for one game item, switching between an equipment layout and a general-item
 * layout by the item's type. Create places the window and sets, once, whether the drop button may
 * appear. SetData then routes to SetEquipData or SetItemData, which fill the labels and icons and
 * finish in SetDropBtn. For a general item that has a merge target, the merge button lets
 * GetMergeData flip the same window between the first item given and that target, keyed on
 * m_BaseItemID. PlayAnim fades the black backdrop and turns every child collider on or off with
 * it.
 */
using System;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class ItemTipWnd : GeneralWnd<ItemTipWnd>
{
    //====//====// 오브젝트 변수값 //====//====//
    public TELRELIN.GameData._ITEMDATA_ m_ItemData;       //아이템 데이타
    /// <summary>
    /// Looked up from the item's nSPVal in SetEquipData and set only for equipment, so it can still
    /// hold an earlier item's record while a general item is shown.
    /// </summary>
    public TELRELIN.GameData._EQUIPDATA_ m_EquipData;     //장비 데이타
    //데이타 타입에 따른 에어리어
    public GameObject m_ItemDataArea;
    public GameObject m_EquipDataArea;
    //아이템 데이타 영역
    public UISprite m_Icon;                         //아이콘
    public UISprite m_HeroEquipType;                //장비타입(녹색, 청색, 적색)
    public UILabel m_ItemName;                      //제목
    public UILabel m_EquipTitle;                    //장비 타이틀
    public UILabel m_Comment;                       //설명
    public UILabel m_EquipRank;                     //장비 등급
    public Transform[] m_HeroEquipStatusArea;       //장비 능력치 영역
    public UIGrid[] m_HeroEquipStatusAreaGrid;      //장비 능력치 그리드
    public GameObject m_CheckMergeBtn;              //등급승급 데이타 확인 버튼
    public UILabel m_MergeLabel;                    //버튼 라벨
    /// <summary>
    /// Written only by SetItemData when baseData is true; GetMergeData uses it as the fixed anchor
    /// of the base and merge pair.
    /// </summary>
    private uint m_BaseItemID;                      //최초 등록된 아이템 ID
    public GameObject m_BackgroundClick;            //배경 오브젝트
    public TweenAlpha m_BackBlackAlpha;             //배경 페이드
    public UISprite m_BackBlack;                    //배경 검은색
    public BoxCollider m_ItemDropBtn;               //아이템 드랍 버튼

    //성물 관련 UI
    public GameObject m_LP;
    public UILabel m_LPLabel;
    public GameObject m_Status;
    public UISprite m_StatusSprite;
    public UILabel m_StatusLabel;
    /// <summary>
    /// Static, so every tooltip shares it; Create writes it and SetDropBtn reads it, which lets a
    /// caller open a tooltip whose drop button never shows.
    /// </summary>
    static bool bItemDropTip = false;
    //==========================//
    //====//====// 시작전 준비할 것 //====//====//
    void Start()
    {
        // Both handlers are wired once here, not on each data change: the background click closes
        // the tooltip and the merge button toggles the merge view.
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
        UIEventListener.Get(m_CheckMergeBtn).onClick = GetMergeData;
    }
    //==========================//
    //====//====// 툴팁 생성 함수 //====//====//
    public static ItemTipWnd Create(Transform Parent, Vector3 Pos,bool bShowDrop = true)
    {
        // Loads the window through the generic base; the lines below treat m_Self as that window
        // and attach it under Parent at the local position Pos.
        ItemTipWnd.Create("ItemTipWnd", "ResGUI/DataTipWnd/", false);
        m_Self.transform.parent = Parent;
        m_Self.transform.localPosition = Pos;
        NGUITools.SetActive(m_Self.gameObject, true);

        // Stored before any SetData call, because SetDropBtn reads it to decide whether the drop
        // button is visible.
        bItemDropTip = bShowDrop;
        if (bShowDrop)
        {
            // With bShowDrop false, no click handler is set on the drop button here.
            UIEventListener.Get(m_Self.m_ItemDropBtn.gameObject).onClick = m_Self.ClickItemDropObj;
        }

        return m_Self;
    }
    //==========================//
    //==========================//
    
    // 데이타 세팅 함수
    public void SetData(_ITEMDATA_ ItemData)
    {
        //======================================// 장비아이템인경우
        if (ItemData.cType == (byte)_ITEMDATA_.Type.EQUIP)
        {
            // Both paths pass baseData true: for equipment this hides the merge button, and for a
            // general item it records the base ID and checks for a merge target.
            m_Self.SetEquipData(ItemData, true);
        }
         //======================================// 일반아이템인경우
        else
        {
            m_Self.SetItemData(ItemData, true);
        }
    }
    //==========================//
    //==========================//
    // 장비아이템 세팅 함수
    public void SetEquipData(_ITEMDATA_ ItemData, bool baseData = false)
    {
        m_EquipDataArea.SetActive(true);
        m_ItemDataArea.SetActive(false);
        //장비 아이템 데이타 세팅
        m_ItemData = ItemData;

        // The equipment record is keyed by the item's nSPVal cast to uint, so an item with nSPVal
        // 12 shows equipment entry 12.
        m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
        //각 UI에 데이타 넣어줌
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon,m_ItemData.pPath,null,null);

        //타입에 따른 타이틀 명 변경
        switch (m_EquipData.cType)
        {
            // Equip types other than weapon and armor leave the title text from whatever was shown
            // before.
            case (byte)_ITEMDATA_.EquipType.WEAPON:
                m_EquipTitle.text = _STRINGDATA_.GetString(1241);
                break;
            case (byte)_ITEMDATA_.EquipType.ARMOR:
                m_EquipTitle.text = _STRINGDATA_.GetString(1274);
                break;
        }

        //장비 속성 색상별 구분하여 장비타입 세팅
        switch (m_EquipData.cAttrib)
        {
            // Attribute values 1, 2 and 3 pick the R, G and B job icons; any other value keeps the
            // previous sprite.
            case 1:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case 2:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            case 3:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
        }

        m_ItemName.text = m_ItemData.pName;
        m_EquipRank.text = m_EquipData.cRank.ToString();

        //능력치 표시 UI 초기화, 자식 오브젝트 삭제
        for (int i = 0; i < m_HeroEquipStatusAreaGrid.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // Destroy takes effect only at the end of the frame, so childCount stays
                    // constant while this loop runs and every child is reached.
                    for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        UnityEngine.Object.Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    // Detaching at once takes the children marked for destruction out of the grid
                    // now, so the Reposition calls below lay out only the newly created lights.
                    m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 1:
                    for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        UnityEngine.Object.Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 2:
                    for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        UnityEngine.Object.Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 3:
                    for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        UnityEngine.Object.Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
            }
        }

        // Indexes 0 to 3 must match the order of HeroMenuWnd.StatusType, and each area index i also
        // indexes the grid array, so both arrays need the same length.
        for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
        {
            switch (i)
            {
                case (int)HeroMenuWnd.StatusType.ATTACK:       //공격력
                    // One StatusLight is created per capacity point: a uATKCap of 3 makes lights
                    // with indexes 0, 1 and 2 in the attack area, and a cap of 0 leaves the area
                    // empty.
                    for (uint j = 0; j < m_EquipData.uATKCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case (int)HeroMenuWnd.StatusType.DEFENCE:      //방어력
                    for (uint j = 0; j < m_EquipData.uDEFCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case (int)HeroMenuWnd.StatusType.HEALTH:       //체력
                    for (uint j = 0; j < m_EquipData.uHPCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case (int)HeroMenuWnd.StatusType.CRITICAL:     //치명타
                    for (uint j = 0; j < m_EquipData.uCRITCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
            }
            m_HeroEquipStatusAreaGrid[i].Reposition();
        }

        // A base equipment tooltip hides the merge button. With baseData false the button keeps
        // its current state, so GetMergeData can switch back.
        if (baseData)
        {
            m_CheckMergeBtn.SetActive(false);
        }

        SetDropBtn();
    }
    //==========================//
    //==========================//
    void ClickItemDropObj(GameObject Obj)
    {
        // Ignores the click when SetDropBtn has hidden the button.
        if (!m_ItemDropBtn.gameObject.activeSelf)
            return;

        // The drop window goes under the same parent at x 0 and the tooltip's y, 50 units lower in
        // z than the tooltip.
        Vector3 vPos = Vector3.zero;
        vPos.y = base.gameObject.transform.localPosition.y;
        vPos.z = base.gameObject.transform.localPosition.z - 50f;

        ItemDropWnd Wnd = ItemDropWnd.Create(m_Self.transform.parent, vPos);
        Wnd.Init();
        Wnd.SetData(m_ItemData);

        // Registers both window types with the back-key list, tip first and drop second, after the
        // drop window exists.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_TIP_WND, BackKeys.BackBtnType.ITEM_DROP_WND);
    }
    // 일반 아이템 데이타 세팅 함수
    public void SetItemData(_ITEMDATA_ itemData, bool baseData = false)
    {
        m_ItemDataArea.SetActive(true);
        m_EquipDataArea.SetActive(false);
        //아이템 데이타 세팅
        m_ItemData = itemData;

        //각 UI에 데이타 넣어줌
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath, null, null);
        m_ItemName.text = m_ItemData.pName;

        // Gift items show a fixed comment with an optional point line and status range, instead of
        // the item's own comment.
        if (CheckGiftType(itemData.cType))
        {
            m_Comment.text = _STRINGDATA_.GetString(_DBC_STID.COMMENT_4161);
            m_LP.SetActive(true);
            if (itemData.iGoodPoint != 0)
                m_LPLabel.text = string.Format(_STRINGDATA_.GetString(_DBC_STID.COMMENT_4162), itemData.iGoodPoint / 10f);
            else
                m_LP.SetActive(false);

            m_Status.SetActive(true);
            if (itemData.iNumerical != 0)
            {
                switch (itemData.cType)
                {
                    case (byte)_ITEMDATA_.Type.HERO_GIFT_A:
                        // Each gift type from A to E picks its own status icon from the ui13
                        // atlas; the sprite is set only when iNumerical is nonzero.
                        m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13");
                        break;
                    case (byte)_ITEMDATA_.Type.HERO_GIFT_B:
                        m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13");
                        break;
                    case (byte)_ITEMDATA_.Type.HERO_GIFT_C:
                        m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13");
                        break;
                    case (byte)_ITEMDATA_.Type.HERO_GIFT_D:
                        m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13");
                        break;
                    case (byte)_ITEMDATA_.Type.HERO_GIFT_E:
                        m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13");
                        break;
                }

                // The shown range is the value minus and plus nGap, so an iNumerical of 7 shows 6
                // to 8.
                int nGap = 1;

                m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(_DBC_STID.COMMENT_4163), itemData.iNumerical - nGap, itemData.iNumerical + nGap);
            }
            else
                m_Status.SetActive(false);
        }
        else
        {
            m_Comment.text = m_ItemData.pComment;
            m_LP.SetActive(false);
            m_Status.SetActive(false);
        }

        if (baseData)
        {
            // Only the first item given becomes the base; later SetItemData calls from
            // GetMergeData pass baseData false and keep it.
            m_BaseItemID = itemData.id;

            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_BaseItemID);
            // The button shows only when the base record has a nonzero merge ID. The label starts
            // on the same text GetMergeData restores when it returns to the base item.
            m_CheckMergeBtn.SetActive(data.uMergeID != 0);
            m_MergeLabel.text = _STRINGDATA_.GetString(_DBC_STID.COMMENT_4165);
        }

        SetDropBtn();
    }
    //==========================//
    //====//====// 데이타 세팅용 함수 //====//====//
    private void SetDropBtn()
    {
        // The button needs both a drop-map entry and the flag from Create; an empty drop map hides
        // it.
        if (m_ItemData.cDropMap.Count > 0 && bItemDropTip)
            m_ItemDropBtn.gameObject.SetActive(true);
        else
            m_ItemDropBtn.gameObject.SetActive(false);
    }
    public void CloseWnd(GameObject obj)
    {
        // Closing goes through the back-key handler instead of destroying the window here.
        MainScreen.self.m_BackKeys.PlayBackFunc();
    }
    public void GetMergeData(GameObject obj)
    {
        // Reads the base record again from game data instead of using m_ItemData, which may hold
        // the merge target at this point.
        _ITEMDATA_ baseData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_BaseItemID);

        // With no merge target there is nothing to toggle.
        if (baseData.uMergeID == 0)
        {
            return;
        }

        //현재 데이터가 베이스 데이터일때
        if (m_ItemData.id == m_BaseItemID)
        {
            // The base is on screen, so swap the label text and switch to the merge target.
            m_MergeLabel.text = _STRINGDATA_.GetString(_DBC_STID.COMMENT_4164);
            _ITEMDATA_ nextData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(baseData.uMergeID);
            //장비 데이타 세팅
            if (nextData.cType == (byte)_ITEMDATA_.Type.EQUIP)
            {
                // baseData stays false, so m_BaseItemID and the merge button keep their state for
                // the next toggle.
                m_Self.SetEquipData(nextData);
            }
                //일반 데이타 세팅
            else
            {
                m_Self.SetItemData(nextData);
            }
        }
        else
        {
            // Any other item on screen means the merge target is up, so return to the base record.
            m_MergeLabel.text = _STRINGDATA_.GetString(_DBC_STID.COMMENT_4165);
            //장비 데이타 세팅
            if (baseData.cType == (byte)_ITEMDATA_.Type.EQUIP)
            {
                m_Self.SetEquipData(baseData);
            }
                //일반 데이타 세팅
            else
            {
                m_Self.SetItemData(baseData);
            }
        }
    }
    //상세 정보 조회(애니메이션)
    public void PlayAnim(bool bForward)
    {
        // Each call replaces the tween: the old TweenAlpha is removed and a new one is added to
        // the black backdrop.
        if (m_BackBlackAlpha != null)
        {
            GameObject.Destroy(m_BackBlackAlpha);
        }

        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

        // The true argument includes inactive children, so colliders on hidden parts are switched
        // as well: forward enables them and reverse disables them.
        BoxCollider[] colliders = this.GetComponentsInChildren<BoxCollider>(true);

        if (colliders != null)
        {
            foreach (BoxCollider cd in colliders)
            {
                if (cd != null)
                {
                    cd.enabled = bForward;
                }
            }
        }

        if (bForward)
        {
            // Forward raises the backdrop from half to full alpha over 0.2 seconds; reverse runs
            // the same range the other way.
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1.0f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }

        m_BackBlackAlpha.Play(true);
    }
    //==========================//
    /// <summary>
    /// 게임 아이템 타입이 성물인지
    /// </summary>
    public bool CheckGiftType(byte type) 
    {
        // Only the five HERO_GIFT types count; EQUIP and every other type return false.
        return type == (byte)_ITEMDATA_.Type.HERO_GIFT_A || type == (byte)_ITEMDATA_.Type.HERO_GIFT_B || type == (byte)_ITEMDATA_.Type.HERO_GIFT_C || type == (byte)_ITEMDATA_.Type.HERO_GIFT_D || type == (byte)_ITEMDATA_.Type.HERO_GIFT_E;
    }
}
