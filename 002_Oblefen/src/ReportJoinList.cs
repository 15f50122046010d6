/*
 * Creates one participant row in the boss report window from one '|' separated entry, showing part
 * 1 as the name and part 2 through string 9318. Unlike JoinListObj, it does not keep the raw
 * entry. An entry with fewer than three parts throws IndexOutOfRangeException.
 */
using UnityEngine;
using TELRELIN.GameData;

public class ReportJoinList : MonoBehaviour {

    public UILabel m_JoinName;

    public UILabel m_Injure;

    public static ReportJoinList Create(Transform parentTrans, Vector3 localPos, string pCommon)
    {
        ReportJoinList pScript = GData.dataLoadManager.LoadObject("ReportJoinList", "ResGUI/BossFightWnd/").GetComponent<ReportJoinList>();
        pScript.transform.parent = parentTrans;
        pScript.transform.localPosition = localPos;
        
        string[] array = pCommon.Split('|');
        pScript.m_JoinName.text = array[1];
        pScript.m_Injure.text = string.Format(_STRINGDATA_.GetString(9318), array[2]);

        NGUITools.SetActive(pScript.gameObject, true);

        return pScript;
    }
}
