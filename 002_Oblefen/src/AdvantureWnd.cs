/*
 * Main adventure screen: shows one AdvantureObj per slot up to the player's limit, keyed by slot
 * index, and offers batch start, batch collect and a rules popup. ObjShow builds the slots once
 * through Init and refreshes the used/limit counter. Clicking a slot's setup area opens
 * AdvantureSetWnd aimed at that slot. Batch start takes two steps: IsAllGo builds a
 * C2M_StartAdvanture into AllGoUse and asks for confirmation, then AllGo sends it and clears the
 * field.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdvantureWnd : MonoBehaviour
{
    /// <summary>
    /// Slot index to slot object; filled once by CreateAdvantureObj with indices 0 through limit-1.
    /// </summary>
    public Dictionary<byte, AdvantureObj> AdvantureList = new Dictionary<byte, AdvantureObj>();
    public UIGrid m_AdvantureObjGrid;
    public UIGrid m_MapObjGrid;

    public UILabel m_AdvantureNum;

    public UIDraggablePanel m_AdvantureObjDraggablePanel;

    public GameObject m_SelectMapObjWnd;
    public GameObject m_CloseMapObjWnd;

    public GameObject m_AllGoBtn;
    public GameObject m_AllGetBtn;
    public GameObject m_RoleBtn;

    public AdvantureObj m_Target;
    private bool m_bInit = false;

    /// <summary>
    /// Pending batch-start packet, held between IsAllGo and the confirmation callback AllGo.
    /// </summary>
    private C2M_StartAdvanture AllGoUse = null;

    void Start()
    {
        UIEventListener.Get(this.m_CloseMapObjWnd).onClick = this.CloseMapObjWnd;
        UIEventListener.Get(this.m_AllGoBtn).onClick = this.IsAllGo;
        UIEventListener.Get(this.m_AllGetBtn).onClick = this.AllGet;
        UIEventListener.Get(this.m_RoleBtn).onClick = this.ShowRole;
    }

    void CloseMapObjWnd(GameObject Obj)
    {
        m_SelectMapObjWnd.SetActive(false);
    }

    void IsAllGo(GameObject Obj)
    {
        AllGoUse = new C2M_StartAdvanture();
        List<byte> IndexList = new List<byte>();
        List<long> HeroIDs = new List<long>();
        List<int> GourpIds = new List<int>();
        int nBlockCost = 0, nDiamondCost = 0;
        foreach(AdvantureObj value in this.AdvantureList.Values)
        {
            // Slots rejected by CanAction, or already holding adventure data from the server, are
            // left out of the batch.
            if (!value.CanAction())
            {
                continue;
            }

            if(value.m_AdvantureDBData != null)
            {
                continue;
            }
            IndexList.Add(value.m_cIndex);
            HeroIDs.Add(value.m_HeroDBData.lUniqID);
            GourpIds.Add(value.m_nGroupID);
            //计算消耗
            if (value.m_AdvantureData.cCostType == _ADVANTRUE_.CostType.MONEY)
            {
                // Money costs add up directly, so two slots costing 100 and 200 give 300. POINT
                // costs add each special product's shop price instead.
                nBlockCost += value.m_AdvantureData.nCostNum;
            }
            else if (value.m_AdvantureData.cCostType == _ADVANTRUE_.CostType.POINT)
            {
                nDiamondCost += (int)GData.PlayerParams.GetSpecialProduct((uint)value.m_AdvantureData.nCostNum).uShopProductPrice;
            }
        }

        // With both totals at 0, no prompt opens and nothing is sent.
        if (nBlockCost == 0 && nDiamondCost == 0)
        {
            return;
        }

        AllGoUse.cIndexs = IndexList.ToArray();
        AllGoUse.lHeroUniqIDs = HeroIDs.ToArray();
        AllGoUse.nGroupIDs = GourpIds.ToArray();

        //判断监市
        string strSupervisor = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1012).pName;
        DB_ITEM_DATA tempSupervisorData = null;

        string notice1 = string.Empty, notice2 = string.Empty;

        if (nBlockCost > 0)
        {
            // When CheckCountry_JP is true the currency label comes before the amount; otherwise
            // it comes after.
            notice1 += GData.CheckCountry_JP() ? _STRINGDATA_.GetString(101) + nBlockCost + " " : nBlockCost + _STRINGDATA_.GetString(101) + " ";
        }

        if (nDiamondCost > 0)
        {
            notice1 += GData.CheckCountry_JP() ? _STRINGDATA_.GetString(102) + nDiamondCost + " " : nDiamondCost + _STRINGDATA_.GetString(102) + " ";

            // Item 1012 is looked up only when there is a point cost, so the extra notice lines
            // appear only then, and only if at least one is owned.
            tempSupervisorData = GData.PlayerParams.FindItem(1012);
        }
      

        notice2 = (tempSupervisorData == null || tempSupervisorData.uNum <= 0) ? string.Format(_STRINGDATA_.GetString(4325), notice1) :
            (string.Format(_STRINGDATA_.GetString(4325), notice1) + "\n" + string.Format(_STRINGDATA_.GetString(5499), strSupervisor, tempSupervisorData.uNum + _STRINGDATA_.GetString(4905)) + "\n" + _STRINGDATA_.GetString(4930));

        // AllGo is passed as the callback that sends and clears the pending packet.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), notice2, AllGo, null, string.Empty, string.Empty, false, false, false, false);
    }

    void AllGet(GameObject Obj)
    {
        List<byte> cIndexs = new List<byte>();
        foreach (var item in GData.PlayerParams.m_AdvantureDatas)
        {
            // A slot is ready once its finish time is at or before the server time.
            if (item.Value.lFinishTime > GData.PlayerParams.GetServerTimeTicks())
            {
                continue;
            }
            cIndexs.Add(item.Key);
        }
        if (cIndexs.Count < 1)
        {
            return;
        }

        // A full inventory blocks the whole collection, so no slot is finished.
        if (GData.PlayerParams.IsItemFull()) //背包满则弹出提示
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(4917), null, false);
            return;
        }
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_FinishAdvanture()
        {
            cIndexs = cIndexs.ToArray(),
        });
    }

    void ShowRole(GameObject Obj)
    {
        GuildMoneyTreeRuleObj.Create(this.transform, new Vector3(0.0f, 0.0f, -100f), _STRINGDATA_.GetString(4301), string.Empty, _STRINGDATA_.GetString(4330));
    }

    void Init()
    {
        // Slots are built once, and later ObjShow calls skip this. That also keeps
        // AdvantureList.Add from seeing duplicate keys.
        if (!m_bInit)
        {
            CreateAdvantureObj();

            AdvantureObj[] obj = this.m_AdvantureObjGrid.gameObject.GetComponentsInChildren<AdvantureObj>();
            // With three or fewer slots, dragging is turned off.
            if (obj.Length <= 3)
            {
                this.m_AdvantureObjDraggablePanel.dragEffect = UIDraggablePanel.DragEffect.None;
            }
            // The grid reposition is deferred to the end of the frame through slowReposition.
            StartCoroutine(this.slowReposition(obj));

            this.m_AdvantureObjDraggablePanel.ResetPosition();
            m_MapObjGrid.Reposition();
            m_bInit = true;
        }

    }

    void CreateAdvantureObj()
    {
        for (byte i = 0; i < GData.PlayerParams.GetAdvantureLimit(); ++i)
        {
            DB_ADVANTURE_DATA tempDBData = null;
            // A slot with no server entry keeps null adventure data.
            GData.PlayerParams.m_AdvantureDatas.TryGetValue(i, out tempDBData);
            AdvantureObj tempObj = GData.dataLoadManager.LoadObject("AdvantureObj", "ResGUI/AdvantureWnd/").GetComponent<AdvantureObj>();
            tempObj.transform.parent = this.m_AdvantureObjGrid.transform;
            tempObj.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(tempObj.gameObject, true);
            tempObj.m_AdvantureDBData = tempDBData;
            tempObj.m_cIndex = i;
            // Indices under 10 get a leading zero, so 3 becomes "03".
            tempObj.gameObject.name = i < 10 ? "0" + i.ToString() : i.ToString();
            tempObj.m_ClickMap = OpenSelectAdvantureMapWnd;
            tempObj.SetData();
            UIEventListener.Get(tempObj.m_AdvantureSetArea).onClick = tempObj.OpenSelectAdvantureMapWnd;
            this.AdvantureList.Add(i, tempObj);
        }
    }

    public IEnumerator slowReposition(AdvantureObj[] obj)
    {
        yield return new WaitForEndOfFrame();
        this.m_AdvantureObjGrid.Reposition();
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
            GData.soundManager.PlayCharaTake();

            // The tutorial popup shows while the first-adventure flag is not yet set.
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_ADVANTURE))
            {
                NewHandWnd.ShowNewHand(16, null);
            }

            m_SelectMapObjWnd.SetActive(false);
            Init();
            UpdateDate();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    void UpdateDate()
    {
        UpdateAdvantureNum();
    }

    public bool bSelectHero(long lUniqID)
    {
        // True when any slot already has the hero with this unique id assigned.
        foreach (AdvantureObj item in AdvantureList.Values)
        {
            if (item.m_HeroDBData != null && item.m_HeroDBData.lUniqID == lUniqID)
            {
                return true;
            }
        }
        return false;
    }

    void AllGo()
    {
        if (AllGoUse != null)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(AllGoUse);
            AllGoUse = null;
        }
    }

    public void UpdateAdvantureNum()
    {
        // Shows used slots over the limit, such as "2/5".
        this.m_AdvantureNum.text = GData.PlayerParams.m_AdvantureDatas.Count + "/" + GData.PlayerParams.GetAdvantureLimit();
    }

    void OpenSelectAdvantureMapWnd(GameObject Obj)
    {
        // The shared back button is hidden while the setup window is open.
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        this.m_Target = Obj.GetComponent<AdvantureObj>();

        GeneralWnd<AdvantureSetWnd>.Create("AdvantureSetWnd", "ResGUI/AdvantureWnd/", false);
        GeneralWnd<AdvantureSetWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<AdvantureSetWnd>.m_Self.transform.position = this.transform.position + new Vector3(0.0f, 0.0f, -200f);
        NGUITools.SetActive(GeneralWnd<AdvantureSetWnd>.m_Self.gameObject, true);
        // m_Target must be set before Init, which reads the slot's current group and hero.
        GeneralWnd<AdvantureSetWnd>.m_Self.m_Target = Obj.GetComponent<AdvantureObj>();
        GeneralWnd<AdvantureSetWnd>.m_Self.Init();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ADVENTURE_WND, BackKeys.BackBtnType.ADVENTURE_SET_WND);


    }
}
