/*
 * Builds the stage buttons in the adventure setup window. SelectStageObj is the button component
 * holding its labels, sprites and group id. AdvantureStageObj loads one from a prefab, fills it
 * from a group's first adventure row and wires the click handler passed in.
 */
using UnityEngine;
using TELRELIN.GameData;

public class SelectStageObj : MonoBehaviour
{
    public UILabel m_MapName;
    public UILabel m_Cost;

    public UISprite m_StagePic;
    public UISprite m_CurrencyPic;

    /// <summary>
    /// Group id read back by AdvantureSetWnd.SetMap when the button is clicked.
    /// </summary>
    public int nGroupID;
}


public class AdvantureStageObj
{

    #region 变量
    public SelectStageObj m_StageObj;
    #endregion

    public AdvantureStageObj(GameObject Parent, int nGroupID, _ADVANTRUE_ data, UIEventListener.VoidDelegate ClickDo)
    {
        m_StageObj = GData.dataLoadManager.LoadObject("SelectStageObj", "ResGUI/AdvantureWnd/").GetComponent<SelectStageObj>();

        m_StageObj.transform.parent = Parent.transform;
        m_StageObj.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(m_StageObj.gameObject, true);

        m_StageObj.nGroupID = nGroupID;
        // Name followed by the cost time in hours; a cost time of 4 appends "(4H)".
        m_StageObj.m_MapName.text = data.pName + string.Format("({0}H)", data.nCostTime);
        // For a MONEY cost, nCostNum itself is shown. Any other cost type treats nCostNum as a
        // special product id and shows that product's shop price.
        m_StageObj.m_Cost.text = data.cCostType == _ADVANTRUE_.CostType.MONEY ? data.nCostNum.ToString() : GData.PlayerParams.GetSpecialProduct((uint)data.nCostNum).uShopProductPrice.ToString();
        m_StageObj.m_CurrencyPic.LoadAndSetIconExbyAtlas(data.cCostType == _ADVANTRUE_.CostType.MONEY ? "MoneyIcon" : "PointIcon", "ui_common01", true);
        m_StageObj.m_StagePic.LoadAndSetIconExbyAtlas("Advanture_" + data.nMapType, "ui11", true);

        UIEventListener.Get(m_StageObj.gameObject).onClick = ClickDo;

    }
}
