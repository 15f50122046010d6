/*
 * Lists hero groups for the combine screen as a scrolling grid and opens a detail window for a
 * clicked hero. A type button sets num, and GetHeroData turns num into a SortType filter, collects
 * the matching _HEROGROUPDATA_ entries while counting owned ones, and passes them to
 * OnShowChooseHero to rebuild the cells. UpdateHeroWidges runs after each rebuild and from
 * LateUpdate, and it enables only the cells near the clipped view. When CombineWnd's m_LimitItem
 * is set, the list holds just the hero tied to the chosen combine item, and the filter popup stays
 * closed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;

public class CombineHeroView : GeneralWnd<CombineHeroView>
{
    public GameObject m_HeroListArea;            //怪物列表上的显示窗体
    public UIDraggablePanel m_HeroReset;	    //物品列表的区域
    public UILabel m_HeroCountLabel;             //英雄数量
    public UILabel m_HeroType;                   //英雄类型
    public UILabel m_NowType;                    //选择的类型
    public GameObject[] HeroTypeBtns = new GameObject[6];   //英雄分类的按钮
    public CombineHeroObj m_Target;              //当前未选择状态
    public GameObject m_HeroSortBtn;             //英雄分类的按钮
    public GameObject m_SortConditionWnd;        //英雄分类的条件
    public GameObject m_BlackBtn;                //黑色背景

    /// <summary>
    /// Index of the last clicked type button, from 0 to 5. It also serves as the SortType value and
    /// as the index into m_HeroChoiceType, so HeroTypeBtns, SortType and that array must stay in
    /// the same order.
    /// </summary>
    int num;                                      //选择的数量
    public SortType m_SelectType = SortType.ALL;  //默认的显示状态
    List<CombineHeroObj> m_HeroViewList = new List<CombineHeroObj>();//英雄列表
    uint[] m_HeroChoiceType = new uint[] { 5808, 5810, 5811, 5809, 5812, 5813 };


    public enum SortType : byte
    {
        ALL = 0,
        TC = 1,
        GD = 2,
        PL = 3,
        MONSTER = 4,
        OTHER = 5,
    }


    void Start()
    {
        m_SelectType = (SortType)num;
        m_SortConditionWnd.SetActive(false);
        UIEventListener.Get(m_HeroSortBtn).onClick += OnShowObj;
        UIEventListener.Get(m_BlackBtn).onClick = CloseSortConditionWnd;

        foreach (GameObject go in HeroTypeBtns)
        {
            UIEventListener.Get(go).onClick += SelectHeroType;
        }
    }

    //显示子窗体
    void OnShowObj(GameObject obj)
    {
        // In limited-item mode the list holds one fixed hero, so the type popup is not offered.
        if (!GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
            m_SortConditionWnd.SetActive(true);
    }

    //选择相应的按钮
    void SelectHeroType(GameObject obj)
    {
        // IndexOf gives the button's slot; for example, the fourth button gives 3, which
        // GetHeroData casts to SortType.PL.
        num = System.Array.IndexOf(HeroTypeBtns, obj);
        m_SortConditionWnd.SetActive(false);
        GetHeroData();
    }

    //选择异类英雄的类型
    void ClickAnotherType()
    {
        m_SortConditionWnd.SetActive(false);
        m_SelectType = (SortType)num;
    }

    //关闭子窗体
    void CloseSortConditionWnd(GameObject obj)
    {
        m_SortConditionWnd.SetActive(false);
    }

    //获取英雄列表
    public void GetHeroData()
    {
        m_SelectType = (SortType)num;
        m_HeroType.text = _STRINGDATA_.GetString(m_HeroChoiceType[num]);
        m_NowType.text = _STRINGDATA_.GetString(m_HeroChoiceType[num]);

        // Resetting the clip range and panel position puts a new list back at its start before its
        // cells are built.
        m_HeroReset.panel.clipRange = new Vector4(26, 80, 720, 600);
        m_HeroReset.gameObject.transform.localPosition = new Vector3(-28, -100, -10);

        int haveCount = 0;
        int allCount = 0;

        List<_HEROGROUPDATA_> targetHeroData = new List<_HEROGROUPDATA_>();

        if (!GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            foreach (_HEROGROUPDATA_ data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
            {
                // With a filter other than ALL, an entry is kept only when its cGroup byte equals
                // the SortType value. haveCount counts the kept entries that IsLogHeroPicID
                // accepts.
                if (m_SelectType != SortType.ALL)
                {
                    if (data.cGroup == (byte)m_SelectType)
                    {
                        targetHeroData.Add(data);
                        allCount++;

                        if (GData.PlayerParams.IsLogHeroPicID(data.id))
                        {
                            haveCount++;
                        }
                    }
                }
                else
                {
                    targetHeroData.Add(data);
                    allCount++;

                    if (GData.PlayerParams.IsLogHeroPicID(data.id))
                    {
                        haveCount++;
                    }
                }
            }
        }
        else
        {
            // The hero shown here is the one named by uLimitCharID on the combine entry chosen in
            // CombineWnd, so the count reads 0/1 or 1/1.
            _COMBINEDATA_ combineData = _GAMEDATA_<uint, _COMBINEDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID);
            _HEROGROUPDATA_ rabbit = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(combineData.uLimitCharID);
            targetHeroData.Add(rabbit);
            allCount++;
            if (GData.PlayerParams.IsLogHeroPicID(rabbit.id))
            {
                haveCount++;
            }

        }
            
        // An empty result returns here, so the previous cells and count label stay on screen.
        if (targetHeroData == null || targetHeroData.Count == 0)
            return;

        OnShowChooseHero(targetHeroData);
        m_HeroCountLabel.text = string.Format(_STRINGDATA_.GetString(5807), (haveCount + "/" + allCount));
    }


    void OnShowChooseHero(List<_HEROGROUPDATA_> tarHeros)
    {
        // Old cells are destroyed first, so the list never mixes cells from two filters.
        if (m_HeroViewList.Count() != 0)
        {
            foreach (CombineHeroObj tarobj in m_HeroViewList)
            {
                    GameObject.DestroyObject(tarobj.gameObject);
            }

            m_HeroViewList.Clear();
        }

        // Slot i takes indices i, i+12, i+24 and so on. The first of these is created and each
        // later one is cloned from the previous cell in the same slot. Because 12 is a multiple of
        // 4, i % 4 equals index % 4. For example, index 13 (i 1, j 1) lands at x 0 and y -900,
        // since it is in row 3 and rows are 300 apart.
        for (int i = 0; i < 12; i++)
        {
            CombineHeroObj obj = null;
            for (int j = 0; ; ++j)
            {
                int index = j * 12 + i;
                if (index >= tarHeros.Count)
                    break;

                Vector3 pos = new Vector3(-170 + 170 * (i % 4), 0 - 300 * (index / 4), -5);
                if (obj == null)
                {
                    CombineHeroObj tardata = CombineHeroObj.Create(m_HeroListArea.transform, pos, tarHeros[index], ClickHero);
                    m_HeroViewList.Add(tardata);
                    obj = tardata;
                }
                else
                {
                    obj = CombineHeroObj.Clone(obj, pos, tarHeros[index], ClickHero);
                    m_HeroViewList.Add(obj);
                }

                // Cells start disabled so that UpdateHeroWidges sees each visible cell switch on
                // and loads its data.
                obj.enabled = false;
            }

        }
        UpdateHeroWidges(); 
    }

    void UpdateHeroWidges()
    {
        // visible area
        float xMin = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2.0f;
        // The clip range holds a centre and a size, so each band is the centre plus or minus half
        // the size. The y band is shifted by the list area's offset and widened by 75 on each
        // side. With GetHeroData's values and the list area at y 0, y runs from -295 to 455, so
        // row 0 is enabled and row 1 (y -300) is not.
        float xMax = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2.0f;
        float yMin = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w / 2.0f - m_HeroListArea.transform.localPosition.y - 75;
        float yMax = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w / 2.0f - m_HeroListArea.transform.localPosition.y + 75;
        foreach (CombineHeroObj data in m_HeroViewList)
        {
            bool oldValue = data.enabled;
            data.enabled = data.m_Center.x >= xMin && data.m_Center.x <= xMax && data.m_Center.y >= yMin && data.m_Center.y <= yMax;
            // UpdateData runs only when a cell switches from disabled to enabled, so a cell
            // refreshes once each time it comes into view.
            if (!oldValue && data.enabled)
                data.UpdateData();
            if (data.enabled)
                data.transform.localPosition = data.m_Center;
        }
        m_HeroReset.panel.Refresh();
    }



    //点击格子的时候发生的事情
    void ClickHero(CombineHeroObj obj)
    {
        m_Target = obj;
        // Only heroes that IsLogHeroPicID accepts open the detail window; any other click only
        // sets m_Target.
        if (GData.PlayerParams.IsLogHeroPicID(m_Target.m_HeroDBData.id))
        {
            GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID = m_Target.m_HeroDBData.id;
            
            // The existing detail window is destroyed first, so one CombineHeroData exists at a
            // time.
            if (GeneralWnd<CombineHeroData>.m_Self != null)
            {
                GeneralWnd<CombineHeroData>.DestroyWnd();
            }
            CombineHeroData newWnd = GeneralWnd<CombineHeroData>.Create("CombineHeroData", "ResGUI/CombineWnd/", false);
            newWnd.transform.parent = this.transform;
            newWnd.transform.localPosition = new Vector3(0, 0, -50);
            NGUITools.SetActive(newWnd.gameObject, true);
            newWnd.SetData(m_Target.m_HeroDBData, 0, 0);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEHEROVIEW, BackKeys.BackBtnType.NULL);
        }
    }

    void LateUpdate()
    {
        // Visibility is recomputed only on frames where the panel reports CheckVisibility.
        if (m_HeroReset.panel.CheckVisibility)
        {

            UpdateHeroWidges();
        }
    }
}
