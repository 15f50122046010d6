using UnityEngine;
using TELRELIN.Battle;

/// <summary>
/// Floating damage or heal number. Red is used for damage to either side, green for help, and light
/// blue for other values.
/// </summary>
public class ValueLabel : MonoBehaviour {
    public GameObject m_ValueObj;
    public GameObject m_BGObj;

    public UILabel m_Value;
    public UISprite m_ValueBG;

    public void init(Transform Parent, int value, bool crit, BattleCalc.ValTextType cType)
    {
        m_BGObj.SetActive(false);
        m_Value.text = value.ToString();

        // The critical-hit background is shown only for the DMG type. A crit of any other
        // type looks like a normal hit.
        if (crit && (cType == BattleCalc.ValTextType.DMG)) m_BGObj.SetActive(true);
        // Any type not listed here keeps the label's existing colour.
        switch (cType)
        {
            case BattleCalc.ValTextType.BUFF_DMG:
            case BattleCalc.ValTextType.DMG:
                m_Value.color = new Color(1f, 0f, 0f);
                break;
            case BattleCalc.ValTextType.HP_RECOVER:
                m_Value.color = new Color(0f, 1f, 0f);
                break;
            case BattleCalc.ValTextType.SP_RECOVER:
                m_Value.color = new Color(0.5f, 0.5f, 1f);
                break;
        }


    }

}
