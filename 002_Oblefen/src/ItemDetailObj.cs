/*
 * Drives one item card in an NGUI item window: a factory loads or reuses the card and stores its
 * source record and click callback, then SetData or SetCombineData fills the labels and sprites
 * from the game data tables. Create and Clone pair with SetData, which reads a DB_ITEM_DATA.
 * CreateByComebine and CloneByComebine pair with SetCombineData, which reads a _COMBINEDATA_ and
 * also dims the card when the player lacks materials. Nothing is drawn and no click is wired until
 * the matching Set method runs. Both Set methods branch on the item type to choose the description
 * text and whether the two extra panels show.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class ItemDetailObj : MonoBehaviour {
    public UILabel m_ItemName;
    public UILabel m_ItemNum;
    public UILabel m_ItemCommon;
    public UILabel m_ItemRank;
    public UISprite m_Star;
    public UISprite m_Item;
    public UISprite m_NumBg;
    public UISprite m_Bg;
    public UISprite m_ItemBg;
    public UISprite m_TitleBg;

    /// <summary>
    /// Panel shown only for gift-type items with a nonzero iGoodPoint; m_LPLabel holds the
    /// formatted value.
    /// </summary>
    public GameObject m_LP;
    public UILabel m_LPLabel;
    /// <summary>
    /// Panel shown only for gift-type items with a nonzero iNumerical; its sprite is picked per
    /// gift type and its label shows a range around the value.
    /// </summary>
    public GameObject m_Status;
    public UISprite m_StatusSprite;
    public UILabel m_StatusLabel;

    /// <summary>
    /// Source record for SetData: uXID selects the _ITEMDATA_ row and uNum is shown as the count.
    /// </summary>
    public DB_ITEM_DATA m_ItemDBData;
    /// <summary>
    /// Table row found by the last Set call; it is left unchanged when the lookup returns null.
    /// </summary>
    public _ITEMDATA_ m_ItemData;

    /// <summary>
    /// Source record for SetCombineData: uCombineItemID is the result item, and uItemID with nNums
    /// are read as parallel arrays of required items and counts.
    /// </summary>
    public _COMBINEDATA_ m_ComebineData;

    /// <summary>
    /// Set by every factory to the local position it was given; this class only stores it.
    /// </summary>
    [HideInInspector]
    public Vector3 m_Center;

    /// <summary>
    /// Both Set methods bind this widget's NGUI click to ClickItemObj, and Create and
    /// CreateByComebine add UIDragPanelContents to it.
    /// </summary>
    public GameObject m_ItemClickObj;
    /// <summary>
    /// The callback receives the clicked card itself, so one handler can serve many cards.
    /// </summary>
    public delegate void ClickItem(ItemDetailObj ItemObj);  

 

    public ClickItem m_ClickItem;

    /// <summary>
    /// Forwards the click only while this component is enabled, so disabling the script mutes
    /// clicks without unbinding them.
    /// </summary>
    void ClickItemObj(GameObject obj)
    {
        if (this.enabled)
        {
            this.m_ClickItem(this);
        }
    }

    /// <summary>
    /// Loads the prefab through the data load manager, parents it, and stores the position, data
    /// and callback; SetData must follow to fill the card and hook up clicks.
    /// </summary>
    public static ItemDetailObj Create( Transform parentTrans,Vector3 localPos, DB_ITEM_DATA itemDBData, ClickItem clickItem )
    {
        GameObject retObj = GData.dataLoadManager.LoadObject("ItemDetailObj", "ResGUI/ItemWnd/");
        ItemDetailObj _script = retObj.GetComponent<ItemDetailObj>()  ;
        _script.transform.parent = parentTrans;
        _script.transform.localPosition = localPos  ;
        _script.m_ItemDBData = itemDBData;
        _script.m_Center = localPos;
        _script.m_ClickItem = clickItem;

        // With this component, drags that begin on the click target move the enclosing NGUI
        // draggable panel.
        _script.m_ItemClickObj.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(_script.gameObject, true);
        return _script;
    }

    /// <summary>
    /// Adds a second ItemDetailObj to the source card's own GameObject and copies all sixteen
    /// widget references, so both components drive the same labels and sprites; only the data,
    /// center and callback are new, no prefab is loaded and the transform is not moved.
    /// </summary>
    public static ItemDetailObj Clone(ItemDetailObj src, Vector3 localPos, DB_ITEM_DATA itemDBData, ClickItem clickItem)
    {
        ItemDetailObj clone = src.gameObject.AddComponent<ItemDetailObj>();

        clone.m_ItemName = src.m_ItemName;
        clone.m_ItemNum = src.m_ItemNum;
        clone.m_ItemCommon = src.m_ItemCommon;
        clone.m_Item = src.m_Item;
        clone.m_ItemDBData = itemDBData;
        clone.m_Center = localPos;
        clone.m_ClickItem = clickItem;
        clone.m_ItemClickObj = src.m_ItemClickObj;
        clone.m_NumBg = src.m_NumBg;
        clone.m_ItemRank = src.m_ItemRank;
        clone.m_Star = src.m_Star;
        clone.m_Bg = src.m_Bg;
        clone.m_ItemBg = src.m_ItemBg;
        clone.m_TitleBg = src.m_TitleBg;

        clone.m_LP = src.m_LP;
        clone.m_LPLabel = src.m_LPLabel;
        clone.m_Status = src.m_Status;
        clone.m_StatusSprite = src.m_StatusSprite;
        clone.m_StatusLabel = src.m_StatusLabel;
         
        return clone;
    }

    /// <summary>
    /// Fills the card from m_ItemDBData; an id with no _ITEMDATA_ row leaves every widget as it
    /// was, though the click binding is still made.
    /// </summary>
    public void SetData()
    {
        // Assigning onClick replaces any earlier handler, so calling SetData again does not stack
        // callbacks.
        UIEventListener.Get(m_ItemClickObj.gameObject).onClick = ClickItemObj;

        _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemDBData.uXID);
        if (data != null)
        {
            m_ItemData = data;

            m_ItemName.text = m_ItemData.pName;
            m_ItemNum.text = "X" + m_ItemDBData.uNum;

            // Skill balls describe their buff instead of a comment: the stored buff record is
            // converted to a _BUFFDATA_ and a target string, then passed with its probability to
            // the tooltip builder.
            if (m_ItemData.cType == (byte)_ITEMDATA_.Type.SKILLBALL)
            {
                string target = string.Empty;
                _BUFFDATA_ buffData = ToPartBuffData(m_ItemDBData.aBuffdata, out target);
                m_ItemCommon.text = TransData.GetSkill_BuffTip(buffData, m_ItemDBData.aBuffdata.fProb ,target, 0, 0, 0, string.Empty);
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
            else if (m_ItemData.cType == (byte)_ITEMDATA_.Type.EQUIP)
            {

                // nSPVal of an equip row is used as the key into the equipment table.
                _EQUIPDATA_ equipdata = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
                string attrib = string.Empty;
                // Only the three listed attributes produce text; any other value leaves attrib
                // empty and the first line ends in a space.
                switch (equipdata.cAttrib)
                {
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                        attrib = _STRINGDATA_.GetString(5027);
                        break;
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                        attrib = _STRINGDATA_.GetString(5026);
                        break;
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                        attrib = _STRINGDATA_.GetString(5025);
                        break;
                }

                // The placeholders put the type line first: {8}{9} is a label followed by one of
                // two strings chosen by whether equipdata.cType is 1, then {10} is the attribute;
                // the second line lists four label:value pairs for the ATK, DEF, HP and CRIT caps.
                m_ItemCommon.text = string.Format("{8}{9} {10}\n{0}:{1} {2}:{3} {4}:{5} {6}:{7}", _STRINGDATA_.GetString(1242), equipdata.uATKCap
                    , _STRINGDATA_.GetString(1243), equipdata.uDEFCap
                    , _STRINGDATA_.GetString(1244), equipdata.uHPCap
                    , _STRINGDATA_.GetString(1245), equipdata.uCRITCap
                    , _STRINGDATA_.GetString(1273), equipdata.cType == 1 ? _STRINGDATA_.GetString(1241) : _STRINGDATA_.GetString(1274), attrib);
            
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
            else if (CheckGiftType(m_ItemData.cType))
            {
                m_ItemCommon.text = _STRINGDATA_.GetString(1321);

                if (m_ItemData.iGoodPoint != 0)
                {
                    m_LP.SetActive(true);
                    // iGoodPoint is stored in tenths, so a value of 25 is passed to the format
                    // string as 2.5.
                    m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), m_ItemData.iGoodPoint / 10.0f);
                }
                else
                {
                    m_LP.SetActive(false);
                }

                if (m_ItemData.iNumerical != 0)
                {
                    m_Status.SetActive(true);
                    // Each of the five gift types loads its own icon from atlas ui13;
                    // CheckGiftType admits only these five, so the default case is not reached
                    // from this branch.
                    switch (m_ItemData.cType)
                    {
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_A:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("INT","ui13",true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_B:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_C:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_D:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_E:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                            break;
                        default:
                            break;
                    }
                    // The label gets a range one unit either side of iNumerical: a value of 7 is
                    // formatted with 6 and 8.
                    int showNum = 1;
                    m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_ItemData.iNumerical - showNum, m_ItemData.iNumerical + showNum);
                }
                else
                {
                    m_Status.SetActive(false);
                }
            }
            else
            {
                m_ItemCommon.text = data.pComment;

                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }

            m_Item.LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);

            // Scaled width of the count text, truncated to int, stretches its background: a label
            // with relativeSize.x 2 at scale 20 gives an offset of 40 and a background 70 by 34.
            int offset = (int)(m_ItemNum.relativeSize.x * m_ItemNum.transform.localScale.x);
            m_NumBg.transform.localScale = new Vector3(30 + offset, 34, 1);

            // Both rank widgets must be assigned before either is touched; a prefab without them
            // skips the rank display.
            if (m_Star != null && m_ItemRank != null)
            {
                // Only equipment, rank-up items and the three smith types show a rank. Every other type
                // hides it.
                if (m_ItemData.cType != (byte)_ITEMDATA_.Type.EQUIP
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.RANKUP
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_B
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_G
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_R)
                {
                    m_Star.gameObject.SetActive(false);
                    m_ItemRank.gameObject.SetActive(false);
                }
                else
                {
                    m_Star.gameObject.SetActive(true);
                    m_ItemRank.gameObject.SetActive(true);
                }

                // The rank text is written even when the widgets were just hidden.
                m_ItemRank.text = m_ItemData.cRank.ToString();
            }
        }
    }

    /// <summary>
    /// 用于合成数据
    /// </summary>
    public static ItemDetailObj CreateByComebine(Transform parentTrans, Vector3 localPos, _COMBINEDATA_ combineData, ClickItem clickItem)
    {
        // Same steps as Create but stores a combine record; pair it with SetCombineData.
        GameObject retObj = GData.dataLoadManager.LoadObject("ItemDetailObj", "ResGUI/ItemWnd/");
        ItemDetailObj _script = retObj.GetComponent<ItemDetailObj>();
        _script.transform.parent = parentTrans;
        _script.transform.localPosition = localPos;
        _script.m_ComebineData = combineData;
        _script.m_Center = localPos;
        _script.m_ClickItem = clickItem;

        _script.m_ItemClickObj.gameObject.AddComponent<UIDragPanelContents>();

        NGUITools.SetActive(_script.gameObject, true);
        return _script;
    }


    /// <summary>
    /// Same sharing as Clone: a second component on the source GameObject with the same widget
    /// references, holding the new combine record.
    /// </summary>
    public static ItemDetailObj CloneByComebine(ItemDetailObj src, Vector3 localPos, _COMBINEDATA_ combineData, ClickItem clickItem)
    {
        ItemDetailObj clone = src.gameObject.AddComponent<ItemDetailObj>();

        clone.m_ItemName = src.m_ItemName;
        clone.m_ItemNum = src.m_ItemNum;
        clone.m_ItemCommon = src.m_ItemCommon;
        clone.m_Item = src.m_Item;
        clone.m_ComebineData = combineData;
        clone.m_Center = localPos;
        clone.m_ClickItem = clickItem;
        clone.m_ItemClickObj = src.m_ItemClickObj;
        clone.m_NumBg = src.m_NumBg;
        clone.m_ItemRank = src.m_ItemRank;
        clone.m_Star = src.m_Star;
        clone.m_Bg = src.m_Bg;
        clone.m_ItemBg = src.m_ItemBg;
        clone.m_TitleBg = src.m_TitleBg;

        clone.m_LP = src.m_LP;
        clone.m_LPLabel = src.m_LPLabel;
        clone.m_Status = src.m_Status;
        clone.m_StatusSprite = src.m_StatusSprite;
        clone.m_StatusLabel = src.m_StatusLabel;

        return clone;
    }

    /// <summary>
    /// Fills the card for a combine result: the count and its background are hidden, skill balls
    /// show their plain comment instead of a buff tip, and the card is dimmed when any required
    /// material is short.
    /// </summary>
    public void SetCombineData()
    {
        UIEventListener.Get(m_ItemClickObj.gameObject).onClick = ClickItemObj;

        // The lookup uses the result item id, not a stack record, so there is no count to show.
        _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ComebineData.uCombineItemID);
        if (data != null)
        {
            m_ItemData = data;

            m_ItemName.text = m_ItemData.pName;
            m_ItemNum.gameObject.SetActive(false);
            m_NumBg.gameObject.SetActive(false);

            if (m_ItemData.cType == (byte)_ITEMDATA_.Type.SKILLBALL)
            {
                m_ItemCommon.text = data.pComment;
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
            else if (m_ItemData.cType == (byte)_ITEMDATA_.Type.EQUIP)
            {

                _EQUIPDATA_ equipdata = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
                string attrib = string.Empty;
                switch (equipdata.cAttrib)
                {
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                        attrib = _STRINGDATA_.GetString(5027);
                        break;
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                        attrib = _STRINGDATA_.GetString(5026);
                        break;
                    case (int)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                        attrib = _STRINGDATA_.GetString(5025);
                        break;
                }

                m_ItemCommon.text = string.Format("{8}{9} {10}\n{0}:{1} {2}:{3} {4}:{5} {6}:{7}", _STRINGDATA_.GetString(1242), equipdata.uATKCap
                    , _STRINGDATA_.GetString(1243), equipdata.uDEFCap
                    , _STRINGDATA_.GetString(1244), equipdata.uHPCap
                    , _STRINGDATA_.GetString(1245), equipdata.uCRITCap
                    , _STRINGDATA_.GetString(1273), equipdata.cType == 1 ? _STRINGDATA_.GetString(1241) : _STRINGDATA_.GetString(1274), attrib);

                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
            else if (CheckGiftType(m_ItemData.cType))
            {
                m_ItemCommon.text = _STRINGDATA_.GetString(1321);

                if (m_ItemData.iGoodPoint != 0)
                {
                    m_LP.SetActive(true);
                    m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), m_ItemData.iGoodPoint / 10.0f);
                }
                else
                {
                    m_LP.SetActive(false);
                }

                if (m_ItemData.iNumerical != 0)
                {
                    m_Status.SetActive(true);
                    switch (m_ItemData.cType)
                    {
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_A:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_B:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_C:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_D:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                            break;
                        case (byte)_ITEMDATA_.Type.HERO_GIFT_E:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                            break;
                        default:
                            break;
                    }
                    int showNum = 1;
                    m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_ItemData.iNumerical - showNum, m_ItemData.iNumerical + showNum);
                }
                else
                {
                    m_Status.SetActive(false);
                }
            }
            else
            {
                m_ItemCommon.text = data.pComment;

                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }

            m_Item.LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);

            if (m_Star != null && m_ItemRank != null)
            {
                if (m_ItemData.cType != (byte)_ITEMDATA_.Type.EQUIP
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.RANKUP
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_B
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_G
                    && m_ItemData.cType != (byte)_ITEMDATA_.Type.SMITH_R)
                {
                    m_Star.gameObject.SetActive(false);
                    m_ItemRank.gameObject.SetActive(false);
                }
                else
                {
                    m_Star.gameObject.SetActive(true);
                    m_ItemRank.gameObject.SetActive(true);
                }

                m_ItemRank.text = m_ItemData.cRank.ToString();
            }

            //检查相关物品
            bool allValid = true;
            // Slots with id zero are skipped, and the check fails if any used slot needs more than
            // GetItemNum reports; with ids {101, 0} and counts {3, 5}, only three of item 101 are
            // required. nNums must be at least as long as uItemID.
            for (int i = 0; i < m_ComebineData.uItemID.Length; i++)
            {
                if (m_ComebineData.uItemID[i] != 0 && GData.PlayerParams.GetItemNum(m_ComebineData.uItemID[i]) < m_ComebineData.nNums[i])
                {
                    // The loop keeps going after a shortfall; the outcome is the same as stopping.
                    allValid = false;
                }
            }

            //变色
            if (!allValid)
            {
                // The dim and normal branches set the same widgets, so a card checked again after
                // the player gains materials returns to full colour.
                m_ItemName.alpha = 0.5f;
                m_ItemNum.alpha = 0.5f;
                m_ItemCommon.alpha = 0.5f;
                m_Item.color = Color.gray;
                m_NumBg.color = Color.gray;
                if (m_ItemRank != null) m_ItemRank.alpha = 0.5f;
                if (m_Star != null) m_Star.color = Color.gray;
                m_Bg.color = Color.gray;
                m_ItemBg.color = Color.gray;
                m_TitleBg.color = Color.gray;
            }
            else
            {
                m_ItemName.alpha = 1f;
                m_ItemNum.alpha = 1f;
                m_ItemCommon.alpha = 1f;
                m_Item.color = Color.white;
                m_NumBg.color = Color.white;
                if (m_ItemRank != null) m_ItemRank.alpha = 1f;
                if (m_Star != null) m_Star.color = Color.white;
                m_Bg.color = Color.white;
                m_ItemBg.color = Color.white;
                m_TitleBg.color = Color.white;
            }      

        }
    }

    /// <summary>
    /// True only for the five HERO_GIFT types; both Set methods use it to send gift items to the
    /// panel branch.
    /// </summary>
    public bool CheckGiftType(byte type)
    {
        return type == (byte)_ITEMDATA_.Type.HERO_GIFT_A
            || type == (byte)_ITEMDATA_.Type.HERO_GIFT_B
            || type == (byte)_ITEMDATA_.Type.HERO_GIFT_C
            || type == (byte)_ITEMDATA_.Type.HERO_GIFT_D
            || type == (byte)_ITEMDATA_.Type.HERO_GIFT_E;
    }

    /// <summary>
    /// Converts a stored equip buff into a display _BUFFDATA_ and returns the target wording
    /// through target; a null input returns null with an empty target.
    /// </summary>
    public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data,out string target)
    {
        target = string.Empty;
        if (data == null)
        {
            return null;
        }
        _BUFFDATA_ buffData = new _BUFFDATA_();

        buffData.cBuffType = data.cBufftype;

        // Types whose scale must be a whole number go into fBuffAdd, others into fBuffScale; the
        // unused field keeps its default.
        if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(buffData.cBuffType))
        {
            buffData.fBuffAdd = data.fScale;
        }
        else
        {
            buffData.fBuffScale = data.fScale;
        }
        buffData.nBuffDur = data.nDuring;

        // cItemType 2 yields cDebuff 0 and 1 yields cDebuff 1, each with its own target string;
        // any other value leaves cDebuff at its default and target empty.
        switch (data.cItemType)
        {
            case 2:
                buffData.cDebuff = 0;
                target = _STRINGDATA_.GetString(4411); //自己
                break;

            case 1:
                buffData.cDebuff = 1;
                target = _STRINGDATA_.GetString(4413); //敌人
                break;

            default:
                break;
        }

        return buffData;
    }


}
//end class
