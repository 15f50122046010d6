/*
 * Shows a hero's debug stats on labels and rebuilds one label per active buff on each UpdateData
 * call. m_BuffList holds the labels from the previous call so they can be destroyed before new
 * ones are made.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class DebugBattleAttrib : MonoBehaviour
{
    public UILabel debugLV;
    public UILabel debugMaxHP;
    public UILabel debugATK;
    public UILabel debugOutput;
    public UILabel debugDEF;
    public UILabel debugOffset;

    public UILabel debugXID;

    List<UILabel> m_BuffList = new List<UILabel>();

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void UpdateData(CHero aHero)
    {
        debugLV.text = "LV:" + aHero.nLevel;
        debugMaxHP.text = "MaxHP:" + aHero.nHP + "/" + aHero.nHPMax;
        debugATK.text = "ATK:" + (aHero.nATK + aHero.m_BuffAttr.nATKAdd);
        // ATK and DEF include the buff additions. Output is total ATK times the square root of the
        // level, truncated: ATK 100 at level 16 gives 400.
        debugOutput.text = "output:" + (int)((aHero.nATK + aHero.m_BuffAttr.nATKAdd) * Math.Sqrt(aHero.nLevel));
        // With D as total DEF, dDef = (D² + D·level)/5 and offset = (1 − √(√dDef·dDef +
        // dDef)/dDef)·75, truncated. D 10 at level 10 gives dDef 40 and offset 42.
        double dDef = (Math.Pow((aHero.nDEF + aHero.m_BuffAttr.nDEFAdd), 2.0) + (aHero.nDEF + aHero.m_BuffAttr.nDEFAdd) * aHero.nLevel) / (double)5;
        debugDEF.text = "DEF:" + (aHero.nDEF + aHero.m_BuffAttr.nDEFAdd);
        debugOffset.text = "offset:" + (int)((1.0 - (Math.Sqrt(Math.Sqrt(dDef) * dDef + dDef) / dDef)) * 0.75 * 100);

        debugXID.text = "XID:" + aHero.uXID;

        // Old labels are destroyed at once so they do not stay on screen next to the new ones.
        foreach (UILabel oLable in m_BuffList)
            DestroyImmediate(oLable.gameObject);

        m_BuffList.Clear();

        // Labels stack downward 24 units apart from -124, with buffs in yellow first and then
        // passive buffs in cyan, each showing key/duration. Three buffs and one passive sit at
        // -124, -148, -172 and -196.
        float fOffsetY = -124f;
        foreach (var oPair in aHero.m_Buffs)
        {
            UILabel oItem = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
            oItem.transform.parent = gameObject.transform;
            oItem.transform.localPosition = new Vector3(0f, fOffsetY, -30f);
            oItem.transform.localScale = new Vector3(24f, 24f, 1);
            oItem.color = new Color(1.0f, 1.0f, 0.0f);
            oItem.text = oPair.Key.ToString() + "/" + oPair.Value.nDurTime.ToString();
            oItem.gameObject.SetActive(true);

            m_BuffList.Add(oItem);

            fOffsetY -= 24;
        }

        foreach (var oPair in aHero.m_PassBuffs)
        {
            UILabel oItem = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
            oItem.transform.parent = gameObject.transform;
            oItem.transform.localPosition = new Vector3(0f, fOffsetY, -30f);
            oItem.transform.localScale = new Vector3(24f, 24f, 1);
            oItem.color = new Color(0.0f, 1.0f, 1.0f);
            oItem.text = oPair.Key.ToString() + "/" + oPair.Value.nDurTime.ToString();
            oItem.gameObject.SetActive(true);

            m_BuffList.Add(oItem);

            fOffsetY -= 24;
        }

        NGUITools.SetActive(gameObject, true);
    }
}
