/*
 * Lays out one side of a battle: a table of slot positions per team position, mirrored by side,
 * plus a sorted map of the unit objects placed in those slots. Init must run first, because
 * AddUnit rejects any team position missing from the slot table. Init may run only once per
 * component, since Dictionary.Add throws on a key already present. AddUnit creates a child
 * GameObject, positions and scales it, attaches a BattleUnit and registers it. RemoveUnit, Clear
 * and BuffEffect then find units by team position.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

using TELRELIN.GameData;
using TELRELIN.Battle;

public class BattleTeam : MonoBehaviour {

    #region "Attributes"
    /// <summary>
    /// Mirrors every slot's x across the team origin, and decides whether unit size variants are
    /// applied, which happens only on the left.
    /// </summary>
    public bool bLeft;

    /// <summary>
    /// Shift applied to units flagged front: added on the left, subtracted on the right. For
    /// example, left Main_1 moves from x -90 to 90, and right Main_1 moves from x 90 to -90.
    /// </summary>
    public const float fFrontOffsetX = 180f;

    public TweenPosition m_TweenPos;

    public BattleWnd m_BattleWnd;

    /// <summary>
    /// Holds at most one unit per team position, with keys kept in CTeamPos order.
    /// </summary>
    public SortedList<CTeamPos, BattleUnit> m_Units = new SortedList<CTeamPos, BattleUnit>();
    /// <summary>
    /// Local positions relative to this team's transform, filled by Init.
    /// </summary>
    public Dictionary<CTeamPos, Vector3> m_vUnitPos = new Dictionary<CTeamPos, Vector3>();

    #endregion

    #region "Operations"
    /// <summary>
    /// Stores the window so that, on the left side only, the hit-wall stage type can attach a wall
    /// particle at a fixed offset.
    /// </summary>
    public void Init(BattleWnd t_BattleWnd, bool t_bLeft) {
        m_BattleWnd = t_BattleWnd;
        bLeft = t_bLeft;

        if (bLeft) {
            // Main_1 and Main_2 share one point, as do Main_3 and Main_4, at y +105 and -105. Sub
            // slots sit at x = -90 - 630 = -720.
            m_vUnitPos.Add(CTeamPos.Main_1, new Vector3(-90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_2, new Vector3(-90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_3, new Vector3(-90f, -(105f * 1f), 0f));
            m_vUnitPos.Add(CTeamPos.Main_4, new Vector3(-90f, -(105f * 1f), 0f));
            m_vUnitPos.Add(CTeamPos.Sub_1, new Vector3(-90f - 3 * 210f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_2, new Vector3(-90f - 3 * 210f, -(105f * 1f), 0f));
            m_vUnitPos.Add(CTeamPos.Addendum_1, new Vector3(-90f - 3 * 210f, -(105f * 1f), 0f));
            if (m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.HIT_WALL_STAGE) {
                MainScreen.self.SetWallParticle(transform, new Vector3(300f, 20f, -30f));
            }
        } else {
            // The right side gets no Addendum_1 entry, so AddUnit returns false for that position
            // on this team.
            m_vUnitPos.Add(CTeamPos.Main_1, new Vector3(90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_2, new Vector3(90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_3, new Vector3(90f, -(105f * 1f), 0f));
            m_vUnitPos.Add(CTeamPos.Main_4, new Vector3(90f, -(105f * 1f), 0f));
            m_vUnitPos.Add(CTeamPos.Sub_1, new Vector3(90f + 3 * 210f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_2, new Vector3(90f + 3 * 210f, -(105f * 1f), 0f));
        }

        // Added disabled, so the team does not move until some caller configures and enables the
        // tween.
        m_TweenPos = gameObject.AddComponent<TweenPosition>();
        m_TweenPos.enabled = false;
    }

    /// <summary>
    /// Builds the same slot table without touching m_BattleWnd and without any wall particle.
    /// </summary>
    public void Init(bool t_bLeft) {
        bLeft = t_bLeft;

        if (bLeft) {
            m_vUnitPos.Add(CTeamPos.Main_1, new Vector3(-90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_2, new Vector3(-90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_3, new Vector3(-90f, -105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_4, new Vector3(-90f, -105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_1, new Vector3(-90f - 3 * 210f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_2, new Vector3(-90f - 3 * 210f, -105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Addendum_1, new Vector3(-90f - 3 * 210f, -105f * 1f, 0f));
        } else {
            m_vUnitPos.Add(CTeamPos.Main_1, new Vector3(90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_2, new Vector3(90f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_3, new Vector3(90f, -105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Main_4, new Vector3(90f, -105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_1, new Vector3(90f + 3 * 210f, 105f * 1f, 0f));
            m_vUnitPos.Add(CTeamPos.Sub_2, new Vector3(90f + 3 * 210f, -105f * 1f, 0f));
        }

        m_TweenPos = gameObject.AddComponent<TweenPosition>();
        m_TweenPos.enabled = false;
    }

    /// <summary>
    /// Returns false, creating nothing, when the position is already taken or has no slot.
    /// </summary>
    public bool AddUnit(CHero aHero) {
        if (m_Units.ContainsKey(aHero.TeamPos)) return false;
        if (!m_vUnitPos.ContainsKey(aHero.TeamPos)) return false;
        GameObject UnitObj = new GameObject("UnitObj");
        UnitObj.transform.parent = transform;
        // Example: left Main_3 with nOffsetY 20 gives (-90, -125, 0). If the hero is front, this
        // becomes (90, -125, 0).
        Vector3 vPos = m_vUnitPos[aHero.TeamPos] + new Vector3(0, -aHero.GroupData.nOffsetY, 0);
        if (aHero.bFront) {
            if (bLeft) {
                vPos += new Vector3(fFrontOffsetX, 0, 0);
            } else {
                vPos -= new Vector3(fFrontOffsetX, 0, 0);
            }
        }


        // Only the left team reads m_UnitSize. On the right, every unit gets vPos and unit scale.
        if (bLeft) {
            if (aHero.m_UnitSize != CHero.UnitSize.NORMAL) {
                if (aHero.m_UnitSize == CHero.UnitSize.SIZE_1) {
                    // SIZE_1 and the SIZE_2_SET variants ignore the slot table and the front
                    // shift. They are placed relative to the team origin: the SET1 variants at y
                    // ±105, the SET2 variants at x ±90, always minus nOffsetY.
                    UnitObj.transform.localPosition = new Vector3(0, -aHero.GroupData.nOffsetY, 0);
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_2_SET1_TOP) {
                    UnitObj.transform.localPosition = new Vector3(0, 105 - aHero.GroupData.nOffsetY, 0);
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize); ;
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_2_SET1_BTM) {
                    UnitObj.transform.localPosition = new Vector3(0, -105 - aHero.GroupData.nOffsetY, 0);
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize); ;
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_2_SET2_FRONT) {
                    UnitObj.transform.localPosition = new Vector3(90, -aHero.GroupData.nOffsetY, 0);
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_2_SET2_BACK) {
                    UnitObj.transform.localPosition = new Vector3(-90, -aHero.GroupData.nOffsetY, 0);
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_1_SUB) {
                    // The sub sizes keep the slot position but take the scale returned for their
                    // size.
                    UnitObj.transform.localPosition = vPos;
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                } else if (aHero.m_UnitSize == CHero.UnitSize.SIZE_2_SUB) {
                    UnitObj.transform.localPosition = vPos;
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                } else {
                    UnitObj.transform.localPosition = vPos;
                    UnitObj.transform.localEulerAngles = Vector3.zero;
                    UnitObj.transform.localScale = Vector3.one;
                }
            } else {
                UnitObj.transform.localPosition = vPos;
                UnitObj.transform.localEulerAngles = Vector3.zero;
                UnitObj.transform.localScale = Vector3.one;
            }
        }
        else {
            UnitObj.transform.localPosition = vPos;
            UnitObj.transform.localEulerAngles = Vector3.zero;
            UnitObj.transform.localScale = Vector3.one;
        }


        // The unit receives its team and hero before it is registered under its position.
        BattleUnit aUnit = UnitObj.AddComponent<BattleUnit>();
        aUnit.SetData(this, aHero);
        m_Units.Add(aHero.TeamPos, aUnit);

        // Hides the HP, SP and job displays for heroes on the team returned by TeamIndex(true)
        // while the hit-wall flag is set.
        if (aHero.m_cTeam == BattleCalc.TeamIndex(true) && BattleCalc.bisHitWall) {
            aUnit.m_HPBarObj.SetActive(false);
            aUnit.m_SPBarObj.SetActive(false);
            aUnit.m_Hero_Job_Obj.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Unknown positions are ignored. The map entry is removed at once, while Unity's Destroy takes
    /// effect later in the frame.
    /// </summary>
    public void RemoveUnit(CTeamPos aTeamPos) {
        if (m_Units.ContainsKey(aTeamPos)) {
            BattleUnit aUnit = m_Units[aTeamPos];
            m_Units.Remove(aTeamPos);
            Destroy(aUnit.gameObject);
            Destroy(aUnit);
        }
    }

    public void Clear() {
        // Iterates over a snapshot of the keys, because RemoveUnit changes m_Units and would break
        // a live enumeration.
        foreach (var aPos in m_Units.Keys.ToArray()) {
            RemoveUnit(aPos);
        }
        m_Units.Clear();
    }

    /// <summary>
    /// Ignores positions with no unit, and skips an entry whose BattleUnit compares equal to null.
    /// In Unity, that includes a destroyed component.
    /// </summary>
    public void BuffEffect(CTeamPos aTeamPos, uint uBuffID, bool bShow, bool bPassive, float fDelay) {
        if (m_Units.ContainsKey(aTeamPos)) {
            var aUnit = m_Units[aTeamPos];
            if (aUnit != null) aUnit.BuffEffect(uBuffID, bShow, bPassive, fDelay);
        }
    }
    #endregion

}
