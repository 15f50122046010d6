/*
 * Creates one participant row from a '|' separated string: part 1 is the name, and part 2 is the
 * damage value shown through string 9318. Part 0 is not read, and the whole string is kept in
 * m_InjureData. A string with fewer than three parts makes the indexing throw
 * IndexOutOfRangeException.
 */
using UnityEngine;
using TELRELIN.GameData;

public class JoinListObj : MonoBehaviour {

    public UILabel m_JoinName;

    public UILabel m_Injure;

    public string m_InjureData = string.Empty;

    void Start()
    {
	    
	}

    public static JoinListObj Create(Transform parentTrans, Vector3 localPos, string pCommon)
    {
        JoinListObj pScript = GData.dataLoadManager.LoadObject("JoinListObj", "ResGUI/BossFightWnd/").GetComponent<JoinListObj>();
        pScript.transform.parent = parentTrans;
        pScript.transform.localPosition = localPos;

        string[] array = pCommon.Split('|');
        pScript.m_JoinName.text = array[1];
        pScript.m_Injure.text = string.Format(_STRINGDATA_.GetString(9318), array[2]);
        pScript.m_InjureData = pCommon;

        NGUITools.SetActive(pScript.gameObject, true);

        return pScript;
    }
}
