/*
 * Runs the item melting window: it lists the player's items that yield recycling points and lets
 * the player pick a count for each with a slider, plus/minus buttons or a max toggle. It previews
 * the added points and money cost, then sends the chosen IDs and counts to the server. Apart from
 * Reset clearing everything, all count changes go through UpdateToRecycleList, which updates the
 * point preview and the cost total in the same step. Init or UpdateData rebuild the list and drop
 * earlier choices. After a melt, AfterM2C_ItemMeltingPot plays a close animation that counts the
 * point bar up from the value saved in ClickYes, then reopens the pot if items remain. The pot is
 * two sliding sprite halves plus a clipped section panel, animated by one coroutine that sets
 * m_bPlayingAnim while it runs.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.NetworkTasks;

public class ItemMeltingPotWnd : GeneralWnd<ItemMeltingPotWnd>
{
    public GameObject[] m_Section;
    public UIPanel m_SectionPanel;
    public UISprite m_TheEightL;
    public UISprite m_TheEightR;
    public GameObject[] m_SteamObjs;

    public UIImageButton m_MoneyBtn;    //分離ボタン
    public UILabel m_TotalMoneyPrice;   //必要な分離代値段
    public UILabel m_MyRecyclingPoint;  //分離レベル
    public UISprite m_Exp;              //分離Exp
    public UISprite m_PreviewExp;       //プレビュー用のEXP

    public UILabel m_ItemName;				//アイテム名
    public UILabel m_ItemRank;				//アイテムランク
    public UILabel m_Comment;				//アイテムコメント
    public UISlider m_NumSlider;            //Step数量用Slider
    public GameObject m_CommentArea;        //コメントエリア
    public GameObject m_ChangePage;          //コメントとSLiderの切り替えボタン
    public UIDraggablePanel m_CommentPanel;  //コメントエリアのドラッグパネル

    public UISprite m_Icon;
    public UISlider m_Slider;               //ItemNumチャージ用Slider
    public UILabel m_UseNum;                //使用数
    public GameObject m_MeltingPotBtn;      //分離器ボタン
    public GameObject m_MoneyBlockBtn;      //金塊ボタン
    public GameObject m_MaxChooseBtn;       //MAX選択ボタン
    public UISprite m_MaxChooseTick;        //MAXチェックマーク
    public GameObject m_ItemMeltingPotBtn;   //アイテム分離ボタン
    public TweenAlpha m_PotLight;

    /// <summary>
    /// Open and closed local positions for the two halves: when open they sit at x -259 and +259;
    /// when closed they cross past the centre to +54 and -54.
    /// </summary>
    Vector3 m_TheEightLLocPos_Open = new Vector3(-259, 186, -50);
    Vector3 m_TheEightLLocPos_Close = new Vector3(54, 186, -50);
    Vector3 m_TheEightRLocPos_Open = new Vector3(259, 186, -50);
    Vector3 m_TheEightRLocPos_Close = new Vector3(-54, 186, -50);
    /// <summary>
    /// Final clip of the section panel when the pot is fully open: centred at (0,0), 720 wide and
    /// 530 high; the animations vary only the width.
    /// </summary>
    Vector4 m_clipRange = new Vector4(0, 0, 720, 530);

    private int m_nMoneyPrice;
    private int m_nTempRecyclePoint;
    /// <summary>
    /// Tween components added to the steam objects during the open animation, collected here so
    /// RemoveTweener can destroy them afterwards.
    /// </summary>
    List<UITweener> m_GC_Tweener = new List<UITweener>();
    public enum Page : byte
    {
        SLIDER = 1,
        COMMENT,
    }
    /// <summary>
    /// Keyed by the item's unique ID; filled only by UpdateItemData, which destroys and rebuilds
    /// every entry.
    /// </summary>
    public Dictionary<long, ItemObj> m_ItemObjList = new Dictionary<long, ItemObj>(); //すべてのアイテム情報
    /// <summary>
    /// Holds only positive counts, because UpdateToRecycleList removes a key when its count drops
    /// to zero; a missing key therefore means zero selected. Being sorted, its Keys and Values come
    /// out in matching order for the packet in ClickYes.
    /// </summary>
    public SortedList<long, int> m_ToRecycleList = new SortedList<long, int>();     //分離アイテムのUnique Index と分離個数
    public Page m_ThisPage = Page.COMMENT;  //ページ
    private bool m_bPlayingAnim;
    private bool m_bPotOpen;
    public bool m_IsAlerting = false;
    private ItemObj m_Target;   //選択中のアイテム
    public GameObject m_PlusBtn;//個数追加ボタン
    public GameObject m_MinusBtn;//個数減少ボタン
    public UIGrid m_Grid;
    public int m_AddRecycling = 0;
    public int m_RecycleLimit = 0;
    public int m_CostMoney = 0;
    public bool m_ChooseMax = false;
    public DB_SHOP_ITEM_DATA m_DBShopItem = null;
    /// <summary>
    /// True only while Init runs, so slider callbacks and a max-selection rule fired during the
    /// rebuild leave m_ToRecycleList and the cost alone.
    /// </summary>
    private bool m_IsIniting = false;
    private void Start()
    {
        //Eventハンドラ
        UIEventListener.Get(m_TheEightL.gameObject).onClick += OnClickTheEight;
        UIEventListener.Get(m_TheEightR.gameObject).onClick += OnClickTheEight;
        UIEventListener.Get(m_PlusBtn).onClick += UseIncrease;
        UIEventListener.Get(m_MinusBtn).onClick += UseDecrease;
        UIEventListener.Get(m_MaxChooseBtn).onClick += ClickMaxChooseBtn;
        UIEventListener.Get(m_ChangePage).onClick += ChangeInfoArea;
        UIEventListener.Get(m_MoneyBtn.gameObject).onClick += ClickMoneyBtn;
        UIEventListener.Get(m_MeltingPotBtn).onClick += ClickMeltingPotBtn;
        UIEventListener.Get(m_MoneyBlockBtn).onClick += ClickMoneyBlockBtn;

        // The pot starts closed and opens with the animation; OpenTheEight shows the "no items"
        // alert instead when the list is empty.
        OpenTheEight();
        m_PotLight.enabled = false;
    }

    void OnDisable()
    {
        // Drops leftover tween components if the window is disabled in the middle of an animation.
        RemoveTweener();
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_IsIniting = true;
        // Reset must run first so the list rebuild and the first-item selection in UpdateItemData
        // start from zero counts and zero cost.
        Reset();
		UpdateItemData();
		UpdateRecyclingPoint();
		if (m_Target != null)
			m_Target.SelectNum(0);
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		// Snaps the pot shut with no animation, so a later OpenTheEight call can play the open
		// sequence.
		SwitchPot(false);
        m_IsIniting = false;
    }

    /// <summary>
    /// Same as Init but keeps the displayed point total and does not set m_IsIniting, so a
    /// max-selection rule applies when the first item gets selected.
    /// </summary>
    public void UpdateData()
    {
        Reset();
        UpdateItemData();
        if (m_Target != null)
            m_Target.SelectNum(0);
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        SwitchPot(false);
    }

    /// <summary>
    /// 分離に伴うリセット
    /// </summary>
    public void Reset()
    {
		// Clears the preview bar and all pending choices but not the labels for cost and points,
		// which are rewritten on the next count change or point update.
		m_PreviewExp.FillWidth = 0;
        m_Slider.sliderValue = 0;
        m_UseNum.text = 0.ToString();
        m_AddRecycling = 0;
        m_CostMoney = 0;
        m_ToRecycleList.Clear();
        //リセットバー
        m_PreviewExp.fillAmount = 0;
    }

    /// <summary>
    /// リサイクルポイント更新
    /// </summary>
    public void UpdateRecyclingPoint()
    {
        m_RecycleLimit = GData.PlayerParams.GetRecyclingPointLimit();
        m_MyRecyclingPoint.text = GData.PlayerParams.m_SelfData.nRecyclingPoint.ToString() + "/" + m_RecycleLimit.ToString();
        // Because a float comes first, the multiply and divide run in float: with 40 points of a
        // 100 limit and a scale of 300, the fill is 120.
        m_Exp.FillWidth = m_Exp.gameObject.transform.localScale.x * GData.PlayerParams.m_SelfData.nRecyclingPoint / m_RecycleLimit;
    }

    /// <summary>
    /// プレビュー用バーを表示
    /// </summary>
    /// <param name="num">値</param>
    private void CalcAddRecycling(int num , int rPoints)
    {
        // num is a change in item count, so the running preview moves by that many items' worth of
        // points and may go down. Example: removing 2 items worth 5 each subtracts 10.
        m_AddRecycling += num * rPoints;
        // The preview total never goes below zero.
        m_AddRecycling = m_AddRecycling <0 ? 0 : m_AddRecycling;
        string additionalText;
        // The NGUI colour tags wrap the "+N" suffix; it is shown only while something is queued.
        additionalText = m_AddRecycling > 0 ? string.Format("[FFFF23](+{0})[-]" , m_AddRecycling) : string.Empty;
        m_MyRecyclingPoint.text = GData.PlayerParams.m_SelfData.nRecyclingPoint.ToString() + additionalText + "/" + m_RecycleLimit.ToString();
        // The bar is capped at full even when the preview exceeds the limit. Example: 80 points,
        // +30, limit 100 gives 1.1, shown as 1.0.
        float value = ((float)GData.PlayerParams.m_SelfData.nRecyclingPoint + m_AddRecycling) / m_RecycleLimit;
        if (value >= 1.0f)
            value = 1.0f;
        m_PreviewExp.FillWidth = m_PreviewExp.transform.localScale.x * value;
    }

    /// <summary>
    /// Item情報更新
    /// </summary>
    public void UpdateItemData()
    {
        foreach (var itemObj in m_ItemObjList.Values)
        {
            // DestroyImmediate removes the old entries at once, so m_Grid.Reposition below lays
            // out only the new ones. A destroyed m_Target then compares equal to null under
            // Unity's rules, which makes the check below select a fresh first item.
            DestroyImmediate(itemObj.gameObject);
        }
        m_ItemObjList.Clear();
        foreach (DB_ITEM_DATA dbItemData in GData.PlayerParams.m_ItemDatas.Values)
        {
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(dbItemData.uXID);
            if (itemData == null)
                continue;
            // Items that give no recycling points are left out, so every listed item adds to the
            // preview when chosen.
            if (itemData.nRecyclingPoint <= 0)
                continue;
            ItemObj itemObj = ItemObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), dbItemData, this.ClickItem, null);
            ///個数をリセット
            itemObj.SelectNum(0);
            ///アイテムが追加できたらリストにも追加する
            m_ItemObjList.Add(dbItemData.lUniqID, itemObj);
        }
		m_Grid.Reposition ();
        if (m_ItemObjList.Count > 0 && m_Target == null)
        {
            ClickItem(m_ItemObjList.Values.First());
        }
    }

    void ChangeInfoArea(GameObject go)
    {
        // Switches between the count slider and the comment text, showing one at a time.
        m_ThisPage = (m_ThisPage == Page.COMMENT) ? Page.SLIDER : Page.COMMENT;
        m_NumSlider.gameObject.SetActive((m_ThisPage == Page.SLIDER));
        m_CommentArea.SetActive((m_ThisPage == Page.COMMENT));
    }
    void ClickItem(ItemObj itemObj)
    {
        // Clicking the item that is already selected does nothing, which keeps its slider and
        // labels as they are.
        if (itemObj == m_Target)
            return;
        if (m_Target != null)
        {
            m_Target.CancelSelect();
        }
        itemObj.Select();
        m_Target = itemObj;
        int num = 0;
        if (m_ToRecycleList.ContainsKey(m_Target.m_ItemDBData.lUniqID))
        {
            num = m_ToRecycleList[m_Target.m_ItemDBData.lUniqID];
        }
        // One slider step per possible count from 0 to the stack size. Example: a stack of 4 gives
        // 5 steps, at 0, 0.25, 0.5, 0.75 and 1.
        m_Slider.numberOfSteps = (int)m_Target.m_ItemDBData.uNum + 1;
        if (m_ChooseMax)
        {
            //常にMAXを選択してる場合
            if (!m_IsIniting)
            {
                // With max selection on, moving to another item queues that item's full stack
                // right away.
                ChooseMaxToTarget();
            }
            else
            {
                m_Target.SelectNum(num);
                m_Slider.sliderValue = (float)num / m_Target.m_ItemDBData.uNum;
                m_UseNum.text = num.ToString();
            }
        }
        else
        {
            m_Target.SelectNum(num);
            m_Slider.sliderValue = (float)num / m_Target.m_ItemDBData.uNum;
            m_UseNum.text = num.ToString();
            
        }
        m_Comment.text = itemObj.m_ItemData.pComment;
        m_ItemName.text = itemObj.m_ItemData.pName;
        m_ItemRank.text = itemObj.m_ItemData.cRank.ToString();
        m_Icon.LoadAndSetIconExbyItemIcon(itemObj.m_ItemData.pIcon, itemObj.m_ItemData.pPath);
        // Adds the comment panel's current y offset to its clip centre, then moves the panel to
        // that clip y, putting the newly shown comment into view.
        m_CommentPanel.panel.clipRange += new Vector4(0f, m_CommentPanel.panel.transform.localPosition.y, 0f, 0f);
        m_CommentPanel.panel.transform.localPosition = new Vector3(0f, m_CommentPanel.panel.clipRange.y, 0f);
    }

   public void OnSliderChange(object Step)
    {
        if (!TargetCanUse())
            return;

        // Step arrives boxed and is unboxed as a float, the slider's 0-1 value.
        float value = (float)Step;
        // Turns the slider position back into a count. Example: a stack of 5 at 0.6 rounds to 3.
        int num = Mathf.RoundToInt(m_Target.m_ItemDBData.uNum * value);

        if (!m_IsIniting)
        {
            // changeTo sets the count outright instead of adding to it.
            UpdateToRecycleList(m_Target.m_ItemDBData.lUniqID, num, true);
        }
        m_Target.SelectNum(num);
        m_UseNum.text = num.ToString();
    }

   private void UseIncrease(GameObject go)
    {
        if (!TargetCanUse())
            return;

        // Adds one; UpdateToRecycleList clamps at the stack size, so the count read back below may
        // be unchanged.
        UpdateToRecycleList(m_Target.m_ItemDBData.lUniqID, 1);
		int targetTotal = (int)m_Target.m_ItemDBData.uNum;
        int num = m_ToRecycleList.ContainsKey(m_Target.m_ItemDBData.lUniqID) ? m_ToRecycleList[m_Target.m_ItemDBData.lUniqID] : 0;
        m_Target.SelectNum(num);
        m_UseNum.text = num.ToString();
		m_Slider.sliderValue = (float)num / (float)targetTotal;
    }
   private void UseDecrease(GameObject go)
    {
        if (!TargetCanUse())
            return;

        // Subtracts one; at zero the key is removed, and the lookup below then reads 0.
        UpdateToRecycleList(m_Target.m_ItemDBData.lUniqID, -1);
        int targetTotal = (int)m_Target.m_ItemDBData.uNum;
        int num = m_ToRecycleList.ContainsKey(m_Target.m_ItemDBData.lUniqID) ? m_ToRecycleList[m_Target.m_ItemDBData.lUniqID] : 0;
        m_Target.SelectNum(num);
        m_UseNum.text = num.ToString();
		m_Slider.sliderValue = (float)num / (float)targetTotal;
    }

    private bool TargetCanUse()
    {
        if (m_Target == null)
        {
            return false;
        }
        if (m_Target.m_ItemData == null)
        {
            return false;
        }
        if (m_Target.m_ItemDBData == null)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// variety is either a change to add (changeTo false) or the new count (changeTo true). The
    /// result is clamped to 0 through the stack size. Stack size, point value and cost all come
    /// from m_Target, so uniqueID must be the selected item's ID, as every caller passes.
    /// </summary>
    public void UpdateToRecycleList(long uniqueID, int variety, bool changeTo = false)
    {

        if (!m_ToRecycleList.ContainsKey(uniqueID))
        {
            m_ToRecycleList.Add(uniqueID, 0);
        }
        int formerDelta = m_ToRecycleList[uniqueID];
        // Example with a stack of 3 and 2 already queued: +1 gives 3; another +1 gives 4, clamped
        // to 3, so the difference is 0 and neither the preview nor the cost moves.
        int delta = changeTo ? variety : m_ToRecycleList[uniqueID] + variety;
        int targetTotal = (int)m_Target.m_ItemDBData.uNum;
        delta = delta > 0 ? delta : 0;
        delta = delta > targetTotal ? targetTotal : delta;
        ///分離バーのプレビューポイントを計算
        CalcAddRecycling(delta - formerDelta, m_Target.m_ItemData.nRecyclingPoint);
		// The cost total moves by the cost for the change in count, which can be negative when the
		// count falls.
		m_CostMoney += m_Target.m_ItemData.GetItemMeltingCostMoney (delta - formerDelta);
		m_TotalMoneyPrice.text = _STRINGDATA_.GetString(101) + m_CostMoney.ToString();
        if (delta <= 0)
        {
            m_ToRecycleList.Remove(uniqueID);
        }
        else
        {
            m_ToRecycleList[uniqueID] = delta;
        }
    }

    void ClickMoneyBtn(GameObject go)
    {
        int totalItemCount = 0;
        foreach (int i in m_ToRecycleList.Values)
        {
            totalItemCount += i;
        }
		// Fills the confirmation text with the total cost, the total number of items queued and
		// the points they add.
		string warningText = string.Format (_STRINGDATA_.GetString(9935),m_CostMoney,totalItemCount,m_AddRecycling);
        // The extra warning appears when the new total would pass the limit; the melt is still
        // allowed.
        if (GData.PlayerParams.m_SelfData.nRecyclingPoint + m_AddRecycling > m_RecycleLimit)
        {
			warningText += "\n" + _STRINGDATA_.GetString(9936);
        }
        // The dialog opens only when the preview is positive. Every listed item gives points, so
        // this means at least one item is queued.
        if (m_AddRecycling > 0)
            AlertYesNo.Create(transform, new Vector3(0f, 0f, -1450f), warningText, ClickYes, null, "", "");
    }
    private void ClickYes()
    {
        // Remembers the points before the melt so the close animation can count the bar up from
        // here to the new value.
        m_nTempRecyclePoint = GData.PlayerParams.m_SelfData.nRecyclingPoint;
        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ItemMeltingPot
        {
            lItemUqIDs = this.m_ToRecycleList.Keys.ToArray<long>(),
            nNums = this.m_ToRecycleList.Values.ToArray<int>()
        });
    }

    private void ClickMaxChooseBtn(GameObject go)
    {
        // Turning the toggle off leaves the current counts as they are; turning it on queues the
        // selected item's full stack at once.
        m_ChooseMax = !m_ChooseMax;
        m_MaxChooseTick.gameObject.SetActive(m_ChooseMax);
        if (m_ChooseMax)
        {
            ChooseMaxToTarget();
        }
    }
    private void ChooseMaxToTarget()
    {
        if (m_Target == null)
        {
            return;
        }
        int num = (int)m_Target.m_ItemDBData.uNum;
        UpdateToRecycleList(m_Target.m_ItemDBData.lUniqID, num, true);
        m_Target.SelectNum(num);
        // Always 1, the slider's end.
        m_Slider.sliderValue = (float)num / m_Target.m_ItemDBData.uNum;
        m_UseNum.text = num.ToString();
    }
    public void ClickMeltingPotBtn(GameObject go)
    {
        // The parent type must be read before the window reopens, because the back-key stack is
        // then rewritten: the top entry is replaced with a melting-pot entry under the same
        // parent.
        BackKeys.BackBtnType parentype = BackKeys.self.GetParentype();
        MainScreen.self.OpenMeltingPotWnd(true, true, false);
        MainScreen.self.m_BackKeys.RemoveOneWnd();
        MainScreen.self.m_BackKeys.AddWnd(parentype, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
    }
   public void ClickMoneyBlockBtn(GameObject go)
    {
        BackKeys.BackBtnType parentype = BackKeys.self.GetParentype();
        // Same as ClickMeltingPotBtn except for the last argument to OpenMeltingPotWnd.
        MainScreen.self.OpenMeltingPotWnd(true, true, true);
        MainScreen.self.m_BackKeys.RemoveOneWnd();
        MainScreen.self.m_BackKeys.AddWnd(parentype, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
    }

   public void ClickAddRecyclingPointLimitBtn(GameObject go)
   {
       // Stays set until AlertEnd runs from the dialog's yes or no path.
       m_IsAlerting = true;
       if (m_DBShopItem == null)
       {
           // Without shop data the product list is requested here instead of opening a dialog.
           NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetShopProduct
           {
               ProductType = 1
           });
       }
       else
       {
           CreateAlertYesNo();
       }
   }

  public void CreateAlertYesNo()
   {
       if (m_DBShopItem == null)
       {
           return;
       }
       // Too few points sends the player to the charge screen instead of asking.
       if (m_DBShopItem.uShopProductPrice > (uint)GData.PlayerParams.GetPoints())
       {
           Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
       }
       else
       {
           AlertYesNo.Create(transform, new Vector3(0f, 0f, -1450f), "Add?", BuyShopItem, AlertEnd, "", "");
       }
   }

   private void BuyShopItem()
   {
       // Clears the alert flag before the purchase request is sent.
       AlertEnd();
       NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem
       {
           cCurrency = 1,
           uCount = 1,
           uShopID = 221
       });
   }

   private void AlertEnd()
   {
       m_IsAlerting = false;
   }
    
    /// <summary>
    /// Sets the open or closed end state at once, with no animation; the coroutine calls it at the
    /// end to pin the final layout.
    /// </summary>
    void SwitchPot(bool bOpen)
   {
       m_bPotOpen = bOpen;
       if (m_bPotOpen)
       {
           m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
           m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;
           m_SectionPanel.clipRange = m_clipRange;
           // m_Section must have at least two elements; element 1 is the part shown only while the
           // pot is open.
           if (!m_Section[1].gameObject.activeSelf)
           {
               m_Section[1].gameObject.SetActive(true);
           }
       }
       else
       {
           m_TheEightL.transform.localPosition = m_TheEightLLocPos_Close;
           m_TheEightR.transform.localPosition = m_TheEightRLocPos_Close;
           if (m_Section[1].gameObject.activeSelf)
           {
               m_Section[1].gameObject.SetActive(false);
           }
       }
   }

    public void AfterM2C_ItemMeltingPot()
    {
        m_bPlayingAnim = true;
        // Starts closing now; if items remain, the reopen begins 0.5 s later.
        StartCoroutine(OnClickTheEightCo(false));
        if (m_ItemObjList.Keys.Count > 0)
        {
            StartCoroutine(OpenEightAgain());
        }
        else
        {
            //分離可能のItemがいなくなった場合
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9937), BackKeys.self.PlayBackFunc);
        }
    }

    public IEnumerator OpenEightAgain()
    {
        yield return new WaitForSeconds(0.5f);
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(true));
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
   }

    void OnClickTheEight(GameObject go)
    {
        // Clicks on the halves are ignored while any open or close animation runs.
        if (m_bPlayingAnim)
        {
            return;
        }
        OpenTheEight();
    }

    public void CloseTheEight()
    {
        if (m_bPotOpen == false)
        {
            return;
        }
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(false));
    }

    public void OpenTheEight()
    {
        if (m_ItemObjList.Keys.Count <= 0)
        {
            //分離可能のItemがいなくなった場合
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9937), BackKeys.self.PlayBackFunc);
            return;
        }
        // Already open: nothing to do, and no second coroutine starts.
        if (m_bPotOpen)
        {
            return;
        }
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(true));
    }

    IEnumerator OnClickTheEightCo(bool bOpen)
    {
        GData.soundManager.PlayFacilitieOpen();
        // Every steam object is hidden first, then only the first four are restarted on opening,
        // so m_SteamObjs needs at least four elements.
        foreach (var item in m_SteamObjs)
        {
            item.SetActive(false);
        }

        if (bOpen)
        {
            m_SteamObjs[0].SetActive(true);
            m_SteamObjs[1].SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                m_SteamObjs[i].SetActive(true);
                // Each pass adds new tween components; they are collected in m_GC_Tweener and
                // removed by RemoveTweener when the coroutine ends.
                TweenPosition TP_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenPosition>();
                TweenAlpha TA_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenAlpha>();
                TweenScale TS_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenScale>();
                TP_Obj.duration = 1f;
                TA_Obj.from = 1f;
                TA_Obj.to = 0f;
                TA_Obj.duration = 1f;
                TS_Obj.from = new Vector3(0.5f, 0.5f, 1);
                TS_Obj.duration = 1.5f;
                if (i == 0)
                {
                    TP_Obj.from = new Vector3(-200f, 140f, 0f);
                    TP_Obj.to = new Vector3(-500f, 440f, 0f);
                    TS_Obj.to = new Vector3(4, 6, 4);
                }
                else if (i == 1)
                {
                    TP_Obj.from = new Vector3(200f, 140f, 0f);
                    TP_Obj.to = new Vector3(500f, 440f, 0f);
                    TS_Obj.to = new Vector3(4, 6, 4);
                }
                else if (i == 2)
                {
                    TP_Obj.from = new Vector3(-180f, 140f, -1);
                    TP_Obj.to = new Vector3(-480f, 440f, -1);
                    TS_Obj.to = new Vector3(4, 4, 4);
                }
                else if (i == 3)
                {
                    TP_Obj.from = new Vector3(180f, 140f, -1);
                    TP_Obj.to = new Vector3(480f, 440f, -1);
                    TS_Obj.to = new Vector3(4, 4, 4);
                }
                m_SteamObjs[i].transform.localPosition = TP_Obj.from;
                m_GC_Tweener.Add(TP_Obj);
                m_GC_Tweener.Add(TA_Obj);
                m_GC_Tweener.Add(TS_Obj);
                // Waits after odd indices, so the steam starts in pairs: 0 and 1, then 0.1 s later
                // 2 and 3.
                if (i % 2 == 1)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }

            yield return new WaitForSeconds(0.2f);
            m_Section[1].gameObject.SetActive(true);
            float fStartTime = Time.time;
            float fPlayTime = 0.2f;
            float t;
            while (fStartTime + fPlayTime > Time.time)
            {
                t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Close, m_TheEightLLocPos_Open + new Vector3(-7f, 0), t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Close, m_TheEightRLocPos_Open + new Vector3(7f, 0), t);
                // The clip width grows from almost zero to 720 over 0.2 s while the halves move 7
                // units past their open spots.
                m_SectionPanel.clipRange = Vector4.Lerp(new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), m_clipRange, t);
                yield return null;
            }
            m_SectionPanel.clipRange = m_clipRange;
            fStartTime = Time.time;
            fPlayTime = 0.1f;
            // A second 0.1 s phase brings the halves back from that extra 7 units to their exact
            // open positions.
            while (fStartTime + fPlayTime > Time.time)
            {
                t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Open + new Vector3(-7f, 0), m_TheEightLLocPos_Open, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Open + new Vector3(7f, 0), m_TheEightRLocPos_Open, t);
                yield return null;
            }
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;
            yield return new WaitForSeconds(0.4f);
        }
        else
        {
            float fStartTime = Time.time;
            float fPlayTime = 0.2f;
            float t;
            while (fStartTime + fPlayTime > Time.time)
            {
                t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Open + new Vector3(-7f, 0), m_TheEightLLocPos_Close, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Open + new Vector3(7f, 0), m_TheEightRLocPos_Close, t);
                // Closing reverses the first opening phase: halves move in and the clip width
                // shrinks to almost zero over 0.2 s.
                m_SectionPanel.clipRange = Vector4.Lerp(m_clipRange, new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), t);
                yield return null;
            }
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Close;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Close;
            m_PotLight.enabled = true;
            m_PotLight.duration = 0.2f;
            m_PotLight.Play(true);

            //如果执行了回收操作，就执行留有余韵的经验值增加条动画
            m_RecycleLimit = GData.PlayerParams.GetRecyclingPointLimit();
            // The points gained since ClickYes saved m_nTempRecyclePoint; the loop below spreads
            // them over 24 frames.
            int tempRecyclePoint = GData.PlayerParams.m_SelfData.nRecyclingPoint - m_nTempRecyclePoint;
            int limit = 24;
            for (int i = 1; i <= limit; i++)
            {
                if (i == limit)
                {
                    m_MyRecyclingPoint.text = GData.PlayerParams.m_SelfData.nRecyclingPoint.ToString() + "/" + m_RecycleLimit.ToString();
                    m_Exp.FillWidth = m_Exp.gameObject.transform.localScale.x * GData.PlayerParams.m_SelfData.nRecyclingPoint / m_RecycleLimit;
                }
                else
                {
                    // Integer steps from the old value. Example: old 100 with 48 gained shows 102
                    // after the first frame, 124 at i = 12, and on the last frame the exact
                    // current values.
                    m_MyRecyclingPoint.text = (m_nTempRecyclePoint + tempRecyclePoint * i / limit).ToString() + "/" + m_RecycleLimit.ToString();
                    m_Exp.FillWidth = m_Exp.gameObject.transform.localScale.x * (m_nTempRecyclePoint + tempRecyclePoint * i / limit) / m_RecycleLimit;
                }
                yield return new WaitForEndOfFrame();
                // Halfway through the count, the pot light tween plays in reverse.
                if (i == limit/2)
                {
                    m_PotLight.Play(false);
                }
            }
        }
        // Pins the end state, then clears the busy flag and drops the added tweens.
        SwitchPot(bOpen);
        m_bPlayingAnim = false;
        RemoveTweener();
    }

    private void RemoveTweener()
    {
        foreach (UITweener item in m_GC_Tweener)
        {
            // Destroyed components compare equal to null in Unity, so entries already removed on
            // an earlier call are skipped.
            if (item != null)
            {
                Destroy(item);
            }
        }
    }

}
