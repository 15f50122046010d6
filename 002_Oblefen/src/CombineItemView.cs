/*
 * Shows the combine recipes of one item category as a scrolling grid and opens a detail window for
 * the clicked recipe. The category number is kept in CombineMainScreen.num, which the type buttons
 * on either screen set to a value from 1 to 9. ChoiceType turns that number into a SelectType and
 * a label, CheckType keeps the _COMBINEDATA_ entries whose cType matches, and OnShowChooseItem
 * rebuilds the cells. UpdateItemWidges runs after each rebuild and from LateUpdate, and it enables
 * only the cells near the view. ClickItem stores the recipe ID in CombineWnd, and CombineHeroView
 * reads it there in limited-item mode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;


public class CombineItemView : GeneralWnd<CombineItemView>
{
    /// <summary>
    /// Values 1 to 9 equal a type button's index plus one and are compared with
    /// _COMBINEDATA_.cType. In ClickItem, the values 2, 3 and 4 get the equipment form of the
    /// detail window.
    /// </summary>
    public enum SelectType : byte
    {
        SelectCONSUME_ITEM = 1,
        SelectR_EQUIPMENT = 2,
        SelectG_EQUIPMENT = 3,
        SelectB_EQUIPMENT = 4,
        SelectTREASURE_BOX = 5,
        SelectITEM = 6,
        SelectUPGRADE_ITEM = 7,
        SelectSPECIAL_ITEM = 8,
        SelectANOTHER = 9,
        NULL = 10,
    }

    public GameObject m_ItemListArea;                    //装饰列表上的显示窗体
    List<CombineItemViewObj> m_ItemViewList = new List<CombineItemViewObj>();           //装饰列表
    public UIDraggablePanel m_ItemReset;                //物品列表的区域

    public CombineItemViewObj m_Target;                 //当前选择状态
    public GameObject m_CombineItemData;                 //物品子窗体

    public GameObject m_CombineBtnList;                  //物品类型列表
    public GameObject m_BlackBtn;                        //黑色背景
    TELRELIN.GameData._ITEMDATA_  m_itemdata;                   //当前的物品
    public GameObject m_TipBtn;                          //选择物品类型的按钮

    //物品类型按钮
    public GameObject[] m_ItemBtn = new GameObject[9];        
    /// <summary>
    /// String IDs for the type label, read at num - 1, so type 1 uses slot 0.
    /// </summary>
    uint[] m_ItemType = new uint[] { 8603, 8642, 8644, 8643, 8606, 8608, 8605, 8607, 8611 };             
    public SelectType m_SelectType;                       //当前选择的类型
    public UILabel m_TipLabel;                            //类型标签
    public GameObject m_RuleBtn;                          //神秘规则  
    

    void Start()
    {
        m_CombineBtnList.SetActive(false);
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;
        foreach (GameObject go in m_ItemBtn)
        {
            UIEventListener.Get(go).onClick += SelectCombineType;
        }

        UIEventListener.Get(m_TipBtn.gameObject).onClick += ChoiceItemType;
        UIEventListener.Get(m_BlackBtn.gameObject).onClick += CloseChoiceType;
    }
    
    //查看规则
    void OnRuleShow(GameObject obj)
    {
        GeneralWnd<CombineWnd>.m_Self.OpenRuleWnd();
    }

    //查看物品类型
    public void CheckType()
    {
        List<_COMBINEDATA_> targetItemData = new List<_COMBINEDATA_>();

        foreach (_COMBINEDATA_ data in _GAMEDATA_<uint, _COMBINEDATA_>.GetDataList())
        {
            // cType must match the byte exactly; a type with no entries produces an empty grid.
            if(data.cType == (byte)m_SelectType)
            {
                targetItemData.Add(data);
            }
        }
        OnShowChooseItem(targetItemData);
    }


    void OnShowChooseItem(List<_COMBINEDATA_> tarItems)
    {
        if (m_ItemViewList.Count() != 0)
        {
            
            // This reset runs only when cells already exist. The view returns to its start and
            // keeps its clip size, and any SpringPanel is removed so that a running spring does
            // not pull the panel away from the reset position.
            m_ItemReset.panel.clipRange = new Vector4(0, 20, m_ItemReset.panel.clipRange.z, m_ItemReset.panel.clipRange.w);
            m_ItemReset.gameObject.transform.localPosition = new Vector3(-28, -50, -10);
            SpringPanel go = m_ItemReset.gameObject.GetComponent<SpringPanel>();
            if (go != null)
            {
                Destroy(go);
            }

            foreach (CombineItemViewObj tarobj in m_ItemViewList)
            {
                GameObject.DestroyObject(tarobj.gameObject);
            }
        }

        // The list is cleared even when nothing was built, so an empty type leaves the list empty.
        m_ItemViewList.Clear();

        // Slot i takes indices i, i+20, i+40 and so on, and each later cell is cloned from the
        // previous cell in its slot. Cells are 160 apart with four to a row, and rows are 150
        // apart. For example, index 25 (i 5, j 1) goes to x 0 and y -900.
        for (int i = 0; i < 20; i++)
        {

            CombineItemViewObj obj = null;
            for (int j = 0; ; ++j)
            {
                int index = j * 20 + i;
                if (index >= tarItems.Count)
                    break;

                Vector3 pos = new Vector3(-160 + 160 * (i % 4), 0 - 150 * (index / 4), -5);
                if (obj == null)
                {
                    CombineItemViewObj tardata = CombineItemViewObj.Create(m_ItemListArea.transform, pos, tarItems[index], ClickItem);
                    m_ItemViewList.Add(tardata);
                    obj = tardata;
                }
                else
                {
                    obj = CombineItemViewObj.Clone(obj, pos, tarItems[index], ClickItem);
                    m_ItemViewList.Add(obj);
                }

                // Cells start disabled so that UpdateItemWidges loads data only for the ones that
                // become visible.
                obj.enabled = false;               // update data when appear
            }

        }
        UpdateItemWidges();
    }

    //点击物品格子的方法
    void ClickItem(CombineItemViewObj obj)
    {
        m_Target = obj;
        // CombineHeroView's limited-item branch reads this ID to find the hero tied to the chosen
        // recipe.
        GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID = m_Target.m_ItemDBData.id;

        // The old CombineItemData is destroyed first, so only one detail window is open at a time.
        if (GeneralWnd<CombineItemData>.m_Self != null)
        {
            GeneralWnd<CombineItemData>.DestroyWnd();
        }
        CombineItemData newWnd = GeneralWnd<CombineItemData>.Create("CombineItemData", "ResGUI/CombineWnd/", false);
        newWnd.transform.parent = this.transform;
        newWnd.transform.localPosition = new Vector3(0, 0, -50);
        NGUITools.SetActive(newWnd.gameObject, true);
        if (m_Target.m_ItemDBData.cType == (byte)SelectType.SelectR_EQUIPMENT || m_Target.m_ItemDBData.cType == (byte)SelectType.SelectG_EQUIPMENT ||
            m_Target.m_ItemDBData.cType == (byte)SelectType.SelectB_EQUIPMENT)
        {
            newWnd.SetEquipData(m_Target.m_ItemDBData);
        }
        else
        {
            newWnd.SetData(m_Target.m_ItemDBData);
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEITEM_VIEW, BackKeys.BackBtnType.COMBINEHEROVIEW);
    }

    //判断该格子是否需要显示
    void UpdateItemWidges()
    {
        // visible area
        float xMin = m_ItemReset.panel.clipRange.x - m_ItemReset.panel.clipRange.z / 2.0f;
        // This uses the same test as the hero grid: x is the centre plus or minus half the width,
        // and y is shifted by the list area's position with 75 added on each side. Cells just
        // outside the clip therefore stay enabled.
        float xMax = m_ItemReset.panel.clipRange.x + m_ItemReset.panel.clipRange.z / 2.0f;
        float yMin = m_ItemReset.panel.clipRange.y - m_ItemReset.panel.clipRange.w / 2.0f - m_ItemListArea.transform.localPosition.y - 75;
        float yMax = m_ItemReset.panel.clipRange.y + m_ItemReset.panel.clipRange.w / 2.0f - m_ItemListArea.transform.localPosition.y + 75;
        foreach (CombineItemViewObj data in m_ItemViewList)
        {
            bool oldValue = data.enabled;
            data.enabled = data.m_Center.x >= xMin && data.m_Center.x <= xMax && data.m_Center.y >= yMin && data.m_Center.y <= yMax;
            // Data loads only when a cell switches on, so a cell that scrolls back into view
            // refreshes once.
            if (!oldValue && data.enabled)
                data.UpdateData();
            if (data.enabled)
                data.transform.localPosition = data.m_Center;
        }
        m_ItemReset.panel.Refresh();
    }

    void ChoiceItemType(GameObject obj)
    {
        m_CombineBtnList.SetActive(true);
    }

    void CloseChoiceType(GameObject obj)
    {
        m_CombineBtnList.SetActive(false);
    }

    //选择的类型
    public void ChoiceType()
    {
        // The shared number is cast straight to SelectType. For example, 3 gives SelectG_EQUIPMENT
        // and the label from m_ItemType[2].
        m_SelectType = (SelectType)GeneralWnd<CombineMainScreen>.m_Self.num;
        m_TipLabel.text = _STRINGDATA_.GetString(m_ItemType[GeneralWnd<CombineMainScreen>.m_Self.num - 1]);
        CheckType();
    }

    void LateUpdate()
    {
        if (m_ItemReset.panel.CheckVisibility)
        {
            UpdateItemWidges();
        }
    }

    void SelectCombineType(GameObject obj)
    {
        // The choice is written into CombineMainScreen so both screens share one selection, and
        // ChoiceType then reads it back.
        GeneralWnd<CombineMainScreen>.m_Self.num = System.Array.IndexOf(m_ItemBtn, obj) + 1;
        ClickAnotherType();
    }

    void ClickAnotherType()
    {
        m_CombineBtnList.SetActive(false);
        ChoiceType();
    }

}
