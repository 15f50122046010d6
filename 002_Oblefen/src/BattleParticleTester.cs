/*
 * Runs a battle-effect test scene in which four BattleParticleUI slots supply heroes to two
 * BattleTeam views, and per-slot buttons add or remove heroes or fire that slot's skill or basic
 * attack. A fire click rebuilds the logical CTeam lists from the slots and records the acting and
 * opposing team indices. It then picks targets through one of the PSkill methods according to the
 * skill's cTarget code and resolves each target through SkillAct (damage, healing, buffs).
 * BattleSkillAct then schedules animations, effect prefabs, sounds and flag resets as coroutines,
 * with delays derived from the skill's picture data. m_Teams holds the on-screen units and
 * m_CTeams the heroes used for targeting; both are looked up by the same team keys, and Init
 * builds m_Teams before any button is wired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;

/// <summary>
/// MonoBehaviour that owns both the view teams and the per-action logical teams. Every coroutine it
/// starts looks units up in m_Teams by a hero's m_cTeam and TeamPos, so a hero whose unit is
/// missing simply gets no animation.
/// </summary>
public class BattleParticleTester : MonoBehaviour {

	/// <summary>
	/// Local positions of the two team objects under m_TeamObj, 360 units apart. Area and
	/// projectile effects add the team object's position when placing themselves, so moving these
	/// moves where those effects land.
	/// </summary>
	public static Vector3 L_TEAM_CENTER = new Vector3(-180, 0, 0);	
	public static Vector3 R_TEAM_CENTER = new Vector3(180, 0, 0);

	/// <summary>
	/// Slot panels. Init indexes 0 to 3, so at least four are required; each slot holds two heroes,
	/// aHero at m_ActPos and aHero2 at m_ActPos2, on one side.
	/// </summary>
	public BattleParticleUI[] m_ParticleUI = null;
	/// <summary>
	/// The three button arrays are parallel to m_ParticleUI: the index of a clicked button is used
	/// directly as the slot index.
	/// </summary>
	public GameObject[] m_SkillBtns = null;
	public GameObject[] m_AtkBtns = null;
	public GameObject[] m_InputAndDeleteBtns = null;
	/// <summary>
	/// Parent of both team objects; its local position is added when converting team-relative
	/// positions into m_SkillObj space.
	/// </summary>
	public GameObject m_TeamObj = null;
	/// <summary>
	/// Parent for area, full-screen and projectile effects; its local position is subtracted in
	/// those conversions.
	/// </summary>
	public GameObject m_SkillObj = null;
	public GameObject m_ValObj = null;
	
	/// <summary>
	/// View teams keyed 1 (left) and 2 (right) by Init. Elsewhere the keys come from
	/// BattleCalc.TeamIndex or a hero's m_cTeam, so those must yield the same numbers. The search
	/// methods test a key here and then read m_CTeams, so both lists must hold matching keys.
	/// </summary>
	public SortedList<byte, BattleTeam> m_Teams = new SortedList<byte, BattleTeam>();		//全部戰鬥隊伍
	/// <summary>
	/// Logical teams rebuilt from the slots on every skill or attack click; targeting and
	/// CanBeTarget read heroes only from here.
	/// </summary>
	public SortedList<byte, TELRELIN.Battle.CTeam> m_CTeams = new SortedList<byte, TELRELIN.Battle.CTeam>();		//全部戰鬥隊伍
	List<GameObject> m_ValObjs = new List<GameObject>();		//傷害數字物件

	/// <summary>
	/// Wrapper objects of live effects. Each Run coroutine adds its wrapper here and removes it
	/// when it destroys the wrapper, two seconds after emission stops.
	/// </summary>
	List<GameObject> m_SkillObjs = new List<GameObject>();		//技能特效

	static Comparison<CHero> pl;
	static Comparison<CHero> pm;
	static Comparison<CHero> pn;
	/// <summary>
	/// Makes Init idempotent, which matters because SortedList.Add on an existing key throws.
	/// </summary>
	bool bInit = false;
	/// <summary>
	/// Re-entry guard for SetSkill and SetAttack.
	/// </summary>
	bool bAnim = false;
	/// <summary>
	/// Acting and opposing team indices, written by SetSkill or SetAttack just before a PSkill
	/// method runs. PSkillMyOne, the heal branches of the ally sweep and through methods, and the
	/// enemy one, sweep, through and random methods read them, so calling those methods outside
	/// that path uses whatever indices the last click left.
	/// </summary>
	byte cActTeam = 0;
	byte cTargetTeam = 0;

	/// <summary>
	/// Builds the teams first, then hooks every button's click through UIEventListener; each
	/// handler receives the clicked GameObject and maps it back to a slot index.
	/// </summary>
	void Start () {
		Init();
		foreach (GameObject mBtn in m_SkillBtns) {
			UIEventListener.Get(mBtn).onClick += SetSkill;			
		}
		foreach (GameObject mBtn in m_AtkBtns) {
			UIEventListener.Get(mBtn).onClick += SetAttack;			
		}
		foreach (GameObject mBtn in m_InputAndDeleteBtns) {
			UIEventListener.Get(mBtn).onClick += SetOrDeleteHero;
		}		
	}

	/// <summary>
	/// Creates the left and right team objects under m_TeamObj at the team centres with identity
	/// rotation and unit scale, registers them under keys 1 and 2, and assigns fixed positions and
	/// sides to the four slots.
	/// </summary>
	public void Init() {
		if (bInit) {
			return;
		}

		GameObject mObj = null;
		
		mObj = new GameObject("LTeamObj");
		mObj.transform.parent = m_TeamObj.transform;
		mObj.transform.localPosition = L_TEAM_CENTER;
		mObj.transform.localEulerAngles = Vector3.zero;
		mObj.transform.localScale = Vector3.one;
		BattleTeam mL1Team = mObj.AddComponent<BattleTeam>();
		mL1Team.Init(true);
		m_Teams.Add(1, mL1Team);
		
		mObj = new GameObject("RTeamObj");
		mObj.transform.parent = m_TeamObj.transform;
		mObj.transform.localPosition = R_TEAM_CENTER;
		mObj.transform.localEulerAngles = Vector3.zero;
		mObj.transform.localScale = Vector3.one;
		BattleTeam mR1Team = mObj.AddComponent<BattleTeam>();
		mR1Team.Init(false);
		m_Teams.Add(2, mR1Team);		

		// Slots 0 and 1 hold Main_1 and Main_3, slots 2 and 3 hold Main_2 and Main_4, with 0 and 2
		// on the left and 1 and 3 on the right. Each side therefore fills all four Main positions
		// exactly once, which keeps the per-team position keys built in SetSkill distinct.
		m_ParticleUI[0].m_ActPos = CTeamPos.Main_1;
		m_ParticleUI[1].m_ActPos = CTeamPos.Main_1;
		m_ParticleUI[2].m_ActPos = CTeamPos.Main_2;
		m_ParticleUI[3].m_ActPos = CTeamPos.Main_2;
		m_ParticleUI[0].m_ActPos2 = CTeamPos.Main_3;
		m_ParticleUI[1].m_ActPos2 = CTeamPos.Main_3;
		m_ParticleUI[2].m_ActPos2 = CTeamPos.Main_4;
		m_ParticleUI[3].m_ActPos2 = CTeamPos.Main_4;
		m_ParticleUI[0].bLeft = true;
		m_ParticleUI[2].bLeft = true;
		m_ParticleUI[1].bLeft = false;
		m_ParticleUI[3].bLeft = false;

		bInit = true;
	}

	/// <summary>
	/// Toggles a slot. An empty slot asks its panel for heroes and, on success, adds both to the
	/// view team of that slot's side; a filled slot asks the panel to delete and, on success,
	/// removes the units at both of its positions.
	/// </summary>
	void SetOrDeleteHero(GameObject go){
		// The button came from m_InputAndDeleteBtns in Start, so IndexOf finds it and the result
		// is the slot index.
		int i = Array.IndexOf(m_InputAndDeleteBtns, go);
		
		// Emptiness is judged by aHero alone; aHero2 is added and removed alongside it.
		if (m_ParticleUI[i].aHero == null) {
			bool mInput = m_ParticleUI[i].SetHero();
			if (mInput) {
				m_Teams[BattleCalc.TeamIndex(m_ParticleUI[i].bLeft)].AddUnit(m_ParticleUI[i].aHero);
				m_Teams[BattleCalc.TeamIndex(m_ParticleUI[i].bLeft)].AddUnit(m_ParticleUI[i].aHero2);
			}
			
		} else {
			bool mDelete = m_ParticleUI[i].DeleteHero();
			if (mDelete) {
				m_Teams[BattleCalc.TeamIndex(m_ParticleUI[i].bLeft)].RemoveUnit(m_ParticleUI[i].m_ActPos);
				m_Teams[BattleCalc.TeamIndex(m_ParticleUI[i].bLeft)].RemoveUnit(m_ParticleUI[i].m_ActPos2);
			}
		}
	}

	/// <summary>
	/// Fires the selected slot's skill with aHero as the actor. Nothing happens while bAnim is set
	/// or when the slot has no hero.
	/// </summary>
	void SetSkill(GameObject go) {
		if (bAnim) {
			return;
		}
		
		int mIndex = Array.IndexOf(m_SkillBtns, go);
		if (m_ParticleUI[mIndex].aHero == null) {
			return;
		}
		
		// The PSkill call below only starts coroutines, so bAnim is cleared again before any
		// animation finishes; it blocks re-entry only during this synchronous resolution.
		bAnim = true;
		
		// Rebuilds both logical teams from all four slots. Every slot contributes two entries even
		// when its heroes are null, which is why the search and targeting code skips null heroes.
		m_CTeams.Clear();
		m_CTeams.Add(BattleCalc.TeamIndex(true), new TELRELIN.Battle.CTeam(true));
		m_CTeams.Add(BattleCalc.TeamIndex(false), new TELRELIN.Battle.CTeam(false));
		
		foreach (BattleParticleUI mP in m_ParticleUI) {
			m_CTeams[BattleCalc.TeamIndex(mP.bLeft)].m_Heros.Add(mP.m_ActPos, mP.aHero);
			m_CTeams[BattleCalc.TeamIndex(mP.bLeft)].m_Heros.Add(mP.m_ActPos2, mP.aHero2);
		}
		
		// The actor's side becomes cActTeam and the other side cTargetTeam. Example: a click on
		// slot 1 (right side) makes cActTeam TeamIndex(false) and cTargetTeam TeamIndex(true).
		cActTeam = BattleCalc.TeamIndex(m_ParticleUI[mIndex].bLeft);
		cTargetTeam = BattleCalc.TeamIndex(!m_ParticleUI[mIndex].bLeft);
		CSkill mSkill = m_ParticleUI[mIndex].GetSkill();
		CHero[] mTargets = null;
		bool mBool = false;
		
		// cTarget selects the targeting rule. Codes 9 to 11 share the random handler, which
		// re-reads cTarget itself, and any code outside 0 to 12 leaves the skill unused.
		switch(mSkill.SkillData.cTarget){
			case 0 :mBool = PSkillMySelf(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 1 :mBool = PSkillMyOne(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 2 :mBool = PSkillEnemyOne(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 3 :mBool = PSkillMyAll(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 4 :mBool = PSkillEnemyAll(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 5 :mBool = PSkillMySweep(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 6 :mBool = PSkillEnemySweep(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 7 :mBool = PSkillMyThrough(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 8 :mBool = PSkillEnemyThrough(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 9 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 10 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 11 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 12 :
				// Code 12 flips a coin between the sweep and the through rule against enemies.
				if (Utility.GetRandomBool()) {
					mBool = PSkillEnemySweep(m_ParticleUI[mIndex].aHero, mSkill);
				} else {
					mBool = PSkillEnemyThrough(m_ParticleUI[mIndex].aHero, mSkill);
				} 
				break;
		}
		
		bAnim = false;
	}

	/// <summary>
	/// Same flow as SetSkill, but the slot's basic attack from GetAttack is resolved instead of its
	/// skill, through the identical cTarget dispatch.
	/// </summary>
	void SetAttack(GameObject go) {
		if (bAnim) {
			return;
		}
		
		int mIndex = Array.IndexOf(m_AtkBtns, go);
		if (m_ParticleUI[mIndex].aHero == null) {
			return;
		}
		
		bAnim = true;
		
		m_CTeams.Clear();
		m_CTeams.Add(BattleCalc.TeamIndex(true), new TELRELIN.Battle.CTeam(true));
		m_CTeams.Add(BattleCalc.TeamIndex(false), new TELRELIN.Battle.CTeam(false));
		
		foreach (BattleParticleUI mP in m_ParticleUI) {
			m_CTeams[BattleCalc.TeamIndex(mP.bLeft)].m_Heros.Add(mP.m_ActPos, mP.aHero);
			m_CTeams[BattleCalc.TeamIndex(mP.bLeft)].m_Heros.Add(mP.m_ActPos2, mP.aHero2);
		}
		
		cActTeam = BattleCalc.TeamIndex(m_ParticleUI[mIndex].bLeft);
		cTargetTeam = BattleCalc.TeamIndex(!m_ParticleUI[mIndex].bLeft);
		CSkill mSkill = m_ParticleUI[mIndex].GetAttack();
		CHero[] mTargets = null;
		bool mBool = false;
		
		switch(mSkill.SkillData.cTarget){
			case 0 :mBool = PSkillMySelf(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 1 :mBool = PSkillMyOne(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 2 :mBool = PSkillEnemyOne(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 3 :mBool = PSkillMyAll(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 4 :mBool = PSkillEnemyAll(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 5 :mBool = PSkillMySweep(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 6 :mBool = PSkillEnemySweep(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 7 :mBool = PSkillMyThrough(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 8 :mBool = PSkillEnemyThrough(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 9 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 10 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 11 :mBool = PSkillEnemyRandom(m_ParticleUI[mIndex].aHero, mSkill); break;
			case 12 :
				if (Utility.GetRandomBool()) {
					mBool = PSkillEnemySweep(m_ParticleUI[mIndex].aHero, mSkill);
				} else {
					mBool = PSkillEnemyThrough(m_ParticleUI[mIndex].aHero, mSkill);
				} 
				break;
		}
		
		bAnim = false;
	}

	/// <summary>
	/// 對自己使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillMySelf(CHero ActHero, CSkill ActSkill) {
		// Targets the caster. Unlike the other PSkill methods this does not decrement nActCnt. It
		// returns false when the caster is null or SkillAct rejects it, for example a damage or
		// healing skill on a caster at 0 HP.
		CHero mTargetHero = ActHero;
		
		if (mTargetHero == null) {
			return false;
		}
		
		if (SkillAct(ActSkill, ActHero, mTargetHero)) {
			BattleSkillAct(ActSkill, ActHero, new CHero[] { mTargetHero });
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 對己方單一目標使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillMyOne(CHero ActHero, CSkill ActSkill) {
		// Picks one ally on cActTeam. HP-recovery skills take the living ally with the lowest
		// fHpRate; other skills take a random ally chosen with the front-row and stone rules. On
		// success one action count is spent and the presentation starts.
		CHero mTargetHero = null;
		
		//回復技設為回復血量最低的友方單位
		if (ActSkill.SkillData.IsHpRecovery()) {
			List<TELRELIN.Battle.CHero> pi = SearchTargetS(cActTeam, true, false, false).ToList();
			
			if (pi.Count > 0) {
				// Ascending sort by fHpRate puts the most wounded first; with rates 0.8, 0.3 and
				// 0.6 the ally at 0.3 is chosen.
				pi.Sort(delegate(TELRELIN.Battle.CHero x, TELRELIN.Battle.CHero y) { return x.fHpRate.CompareTo(y.fHpRate); });
				mTargetHero = pi[0];
			}
		}
		else {
			mTargetHero = SearchTarget(cActTeam, true, true, true);
		}
		
		if (mTargetHero == null) {
			return false;
		}
		
		if (SkillAct(ActSkill, ActHero, mTargetHero)) {
			// nActCnt drops by one per cast, no matter how many targets were hit, and only after
			// SkillAct accepts the target.
			ActHero.nActCnt -= 1;
			BattleSkillAct(ActSkill, ActHero, new CHero[] { mTargetHero });
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 對敵方單一目標使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillEnemyOne(CHero ActHero, CSkill ActSkill) {
		// Takes the hero from the ENEMY_ONE search on cTargetTeam, ordered by the actor's bUp
		// flag; that search returns at most one hero.
		CHero mTargetHero = null;
		
		CHero[] aHero = SearchTargetBySkill(cTargetTeam, _SKILLDATA_.Target.ENEMY_ONE, ActHero.bUp);
		if (aHero.Length > 0) {
			mTargetHero = aHero[0];
		}
		
		if (mTargetHero == null) {
			return false;
		}
		
		if (SkillAct(ActSkill, ActHero, mTargetHero)) {
			ActHero.nActCnt -= 1;
			BattleSkillAct(ActSkill, ActHero, new CHero[] { mTargetHero });
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 對己方全體使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillMyAll(CHero ActHero, CSkill ActSkill) {
		// Applies the skill to every living ally on the actor's own m_cTeam, ignoring the front
		// and stone rules. SkillAct runs per target and only accepted targets are passed on; the
		// cast succeeds when at least one was accepted.
		CHero[] mTargetHeros = new CHero[0];
		mTargetHeros = SearchTargetS(ActHero.m_cTeam, true, false, false);

		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對敵方全體使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillEnemyAll(CHero ActHero, CSkill ActSkill) {
		CHero[] mTargetHeros = new CHero[0];
		// The inner expression picks the opposite side. For an actor on TeamIndex(false) the test
		// is true and TeamIndex(true) is searched; otherwise TeamIndex(false) is searched. The
		// rest matches PSkillMyAll.
		mTargetHeros = SearchTargetS(BattleCalc.TeamIndex(ActHero.m_cTeam == BattleCalc.TeamIndex(false)), true, false, false);

		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對己方掃射使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillMySweep(CHero ActHero, CSkill ActSkill) {
		// Hits allies on one sweep line (see IsSweep). Heals centre the line on the most wounded
		// living ally of cActTeam, and other skills centre it on the actor's own position and
		// team. Example: a heal whose lowest-HP ally stands at Main_3 reaches the allies at Main_3
		// and Main_1.
		CHero[] mTargetHeros = new CHero[0];
		CHero mTargetHero = null;

		if (ActSkill.SkillData.IsHpRecovery()) {
			List<TELRELIN.Battle.CHero> pi = SearchTargetS(cActTeam, true, false, false).ToList();
			if (pi.Count > 0) {
				pi.Sort(delegate(TELRELIN.Battle.CHero x, TELRELIN.Battle.CHero y) { return x.fHpRate.CompareTo(y.fHpRate); });
				mTargetHero = pi[0];
			}
			if (mTargetHero != null) {
				mTargetHeros = SearchSweepTargetS(mTargetHero.m_ActPos, mTargetHero.m_cTeam, true, false);
			}
		}
		else {
			mTargetHeros = SearchSweepTargetS(ActHero.m_ActPos, ActHero.m_cTeam, true, false);
		}

		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對敵方掃射使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillEnemySweep(CHero ActHero, CSkill ActSkill) {
		// Resolves the ENEMY_SWEEP search on cTargetTeam, which returns up to two enemies sharing
		// a sweep line. The skill is then applied to each accepted one and a single action count
		// is spent.
		CHero[] mTargetHeros = new CHero[0];
		mTargetHeros = SearchTargetBySkill(cTargetTeam, _SKILLDATA_.Target.ENEMY_SWEEP, ActHero.bUp);
		
		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對己方穿刺使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillMyThrough(CHero ActHero, CSkill ActSkill) {
		// Same as PSkillMySweep but along a through line (see IsThrough): a heal centred on an
		// ally at Main_3 reaches Main_3 and Main_4.
		CHero[] mTargetHeros = new CHero[0];
		CHero mTargetHero = null;

		if (ActSkill.SkillData.IsHpRecovery()) {
			List<TELRELIN.Battle.CHero> pi = SearchTargetS(cActTeam, true, false, false).ToList();
			if (pi.Count > 0) {
				pi.Sort(delegate(TELRELIN.Battle.CHero x, TELRELIN.Battle.CHero y) { return x.fHpRate.CompareTo(y.fHpRate); });
				mTargetHero = pi[0];
			}
			
			if (mTargetHero != null) {
				mTargetHeros = SearchThroughTargetS(mTargetHero.m_ActPos, mTargetHero.m_cTeam, true, false);
			}
		}
		else {
			mTargetHeros = SearchThroughTargetS(ActHero.m_ActPos, ActHero.m_cTeam, true, false);
		}

		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對敵方穿刺使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillEnemyThrough(CHero ActHero, CSkill ActSkill) {
		// Same as PSkillEnemySweep but with the ENEMY_THROUGH search, which returns the occupied
		// heroes of one through pair.
		CHero[] mTargetHeros = new CHero[0];
		mTargetHeros = SearchTargetBySkill(cTargetTeam, _SKILLDATA_.Target.ENEMY_THROUGH, ActHero.bUp);
		
		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 對敵方隨機目標使用技能
	/// </summary>
	/// <param name="ActHero">來源單位</param>
	/// <param name="ActSkill">來源技能</param>
	/// <returns>是否有效</returns>
	public bool PSkillEnemyRandom(CHero ActHero, CSkill ActSkill) {
		// Casts cTarget straight to _SKILLDATA_.Target, so the search receives whichever enum
		// member has that number. A member without a case in SearchTargetBySkill yields an empty
		// array and the cast fails.
		CHero[] mTargetHeros = new CHero[0];
		mTargetHeros = SearchTargetBySkill(cTargetTeam, (_SKILLDATA_.Target)ActSkill.SkillData.cTarget, ActHero.bUp);
		
		if (mTargetHeros.Length > 0) {
			List<CHero> mApHeros = new List<CHero>();
			foreach (CHero mHero in mTargetHeros) {
				// Random searches return a three-slot array padded with null when fewer heroes
				// qualify, so this skip matters here.
				if (mHero == null) {
					continue;
				}
				
				if (SkillAct(ActSkill, ActHero, mHero)) {
					mApHeros.Add(mHero);
				} else {
					continue;
				}
			}
			
			if (mApHeros.Count > 0) {
				ActHero.nActCnt -= 1;
				BattleSkillAct(ActSkill, ActHero, mApHeros.ToArray());
				return true;
			}
		}
		
		return false;
	}

	//一般攻擊目標搜尋，搜尋前前後後的敵人
	//只搜尋一個
	/// <summary>
	/// 一般攻擊目標搜尋
	/// </summary>
	/// <remarks> 只會拿到一個目標 </remarks>
	/// <param name="t_cTargetTeam">搜尋對象隊伍</param>
	/// <param name="bAlive">是否找活著的</param>
	/// <param name="bFrontRule">是否前排人物須優先選擇</param>
	/// <param name="bStoneRule">需不需要檢查石化條件</param>
	/// <returns>挑出的人</returns>
	public CHero SearchTarget(byte t_cTargetTeam, bool bAlive, bool bFrontRule, bool bStoneRule) {
		// Collects every hero of the team that passes CanBeTarget with the given rules and returns
		// one of them at random. It returns null when the key is missing or nobody qualifies.
		// Membership is tested on m_Teams, but heroes are read from m_CTeams.
		if (m_Teams.ContainsKey(t_cTargetTeam)) {
			List<CHero> mData = new List<CHero>();
			
			foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
				if (CanBeTarget(mHero, bAlive, bFrontRule, bStoneRule)) {
					mData.Add(mHero);
				}
			}
			
			if (mData.Count > 0) {
				int mi = Utility.GetRandomInt(0, mData.Count - 1);
				return mData[mi];
			}
		}
		
		return null;
	}	

	//SearchTarget複數房
	/// <summary>
	/// 一般攻擊目標搜尋
	/// </summary>
	/// <remarks> 會拿到全體目標 </remarks>
	/// <param name="t_cTargetTeam">搜尋對象隊伍</param>
	/// <param name="bAlive">是否找活著的</param>
	/// <param name="bFrontRule">是否前排人物須優先選擇</param>
	/// <param name="bStoneRule">需不需要檢查石化條件</param>
	/// <returns>挑出的一蛇人</returns>
	public CHero[] SearchTargetS(byte t_cTargetTeam, bool bAlive, bool bFrontRule, bool bStoneRule) {
		// Like SearchTarget but returns every qualifying hero in m_Heros order; an unknown team or
		// no candidates gives an empty array rather than null.
		List<CHero> mData = new List<CHero>();

		if (m_Teams.ContainsKey(t_cTargetTeam)) {
			foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
				if (CanBeTarget(mHero, bAlive, bFrontRule, bStoneRule)) {
					mData.Add(mHero);
				}
			}
		}
		
		return mData.ToArray();
	}	

	//技能分為幾種，分別有各自的搜尋規則
	//以下為各自的搜尋規則
	/// <summary>
	/// 搜尋全域技能或回復技能目標
	/// </summary>
	/// <remarks> 會拿到全體目標 </remarks>
	/// <param name="t_cTargetTeam">搜尋對象隊伍</param>
	/// <param name="target">對象類型</param>
	/// <param name="bUpRowFirst">前排優先</param>
	/// <returns>挑出的一蛇人</returns>
	public CHero[] SearchTargetBySkill(byte t_cTargetTeam, _SKILLDATA_.Target target, bool bUpRowFirst) {
		// Chooses enemies for a targeting rule. ENEMY_ALL returns all living heroes, and ENEMY_ONE
		// and ENEMY_THROUGH pick the foremost position by sort index. ENEMY_SWEEP picks a column
		// favouring bFront heroes, and the random rules shuffle the four Main positions. Any other
		// rule or an unknown team gives an empty array.
		SortedList<int, CHero> mData = new SortedList<int, CHero>();			//站位對應單位
		
		if (m_Teams.ContainsKey(t_cTargetTeam)) {
			switch (target) {
				case _SKILLDATA_.Target.ENEMY_ALL:
					foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
						if (CanBeTarget(mHero, true, false, false)) {
							// Keys 1, 2, 3 and so on follow insertion order, so the SortedList
							// keeps m_Heros order.
							mData.Add(mData.Count + 1, mHero);
						}
					}
                    return mData.Values.ToArray();
				case _SKILLDATA_.Target.ENEMY_ONE:
				case _SKILLDATA_.Target.ENEMY_THROUGH:
					// 5 is a sentinel one above the largest sort index; each qualifying candidate
					// lowers mi to its own index if that is smaller.
					int mi = 5;
					int mij = 0;
					foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
						// Three passes with relaxing filters: first living, non-stone heroes
						// flagged bHitMe, then any living non-stone hero, then living heroes even
						// if stoned. A later pass runs only when the earlier ones found nobody.
						if (CanBeTarget(mHero, true, false, true) && mHero.bHitMe) {
							mij = SortActPosByRow(mHero.m_ActPos, bUpRowFirst);
							if (mij < mi) {
								mi = mij;
							}
						}
					}
					
					if(mi == 5) {
						foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
							if (CanBeTarget(mHero, true, false, true)) {
								mij = SortActPosByRow(mHero.m_ActPos, bUpRowFirst);
								if (mij < mi) {
									mi = mij;
								}
							}
						}
					}
					
					if(mi == 5) {
						foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
							if (CanBeTarget(mHero, true, false, false)) {
								mij = SortActPosByRow(mHero.m_ActPos, bUpRowFirst);
								if (mij < mi) {
									mi = mij;
								}
							}
						}
					}
					
					if(mi == 5) {
						return new CHero[0];
					}
					
					// Example with bUpRowFirst true and candidates at Main_2 and Main_3: their
					// indices are 2 and 3, so mi ends at 2 and the chosen position is Main_2.
					CTeamPos mCPos = GetPosBySortIndex(mi, bUpRowFirst);
					
					if (target == _SKILLDATA_.Target.ENEMY_ONE) {
						// ENEMY_ONE returns only the hero at the chosen position.
						return new CHero[] { m_CTeams[t_cTargetTeam].GetHeroByActPos(mCPos) };
					}
					
					// ENEMY_THROUGH widens the chosen position to its through pair, Main_1 with
					// Main_2 or Main_3 with Main_4. The partner is taken as found, without
					// CanBeTarget, so it may be dead or stoned; the PSkill loop leaves such heroes
					// to SkillAct to accept or reject.
					switch (mCPos) {
						case CTeamPos.Main_1:
						case CTeamPos.Main_2:
							CHero mlHero1 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_1);
							CHero mrHero1 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_2);
							if (mlHero1 == null) {
								if (mrHero1 == null) {
									return new CHero[0];
								} else {
									return new CHero[] { mrHero1 };
								}
							} else {
								if (mrHero1 == null) {
									return new CHero[] { mlHero1 };
								} else {
									return new CHero[] { mlHero1, mrHero1 };
								}
							}
						
						case CTeamPos.Main_3:
						case CTeamPos.Main_4:
							mlHero1 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_3);
							mrHero1 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_4);
							if (mlHero1 == null) {
								if (mrHero1 == null) {
									return new CHero[0];
								} else {
									return new CHero[] { mrHero1 };
								}
							} else {
								if (mrHero1 == null) {
									return new CHero[] { mlHero1 };
								} else {
									return new CHero[] { mlHero1, mrHero1 };
								}
							}
						
						default:
							return new CHero[0];
					}

				case _SKILLDATA_.Target.ENEMY_SWEEP:
					// Sweep picks a column. Pass one scans living, non-stone bHitMe heroes: the
					// first one seeds mCPos2 and any later bFront hero replaces it, so the last
					// bFront match wins.
					CTeamPos mCPos2 = CTeamPos.None;
					
					foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
						if (CanBeTarget(mHero, true, false, true) && mHero.bHitMe) {
							if (mCPos2 == CTeamPos.None) {
								mCPos2 = mHero.m_ActPos;
							} else {
								//如果目前挑到的敵人比原本敵人近，則挑新的
								if (mHero.bFront) {
									mCPos2 = mHero.m_ActPos;
								}
							}
						}
					}
					
					if (mCPos2 == CTeamPos.None) {
						// First fallback: the first living, non-stone bFront hero.
						foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
							if (CanBeTarget(mHero, true, false, true) && mHero.bFront) {
								mCPos2 = mHero.m_ActPos;
								break;
							}
						}
					}
					
					if (mCPos2 == CTeamPos.None) {
						// Last fallback ignores stone: the first living hero seeds the column, and
						// the first bFront one overrides it and ends the scan.
						foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
							if (CanBeTarget(mHero, true, false, false)) {
								if (mCPos2 == CTeamPos.None) {
									mCPos2 = mHero.m_ActPos;
								}
								
								if (mHero.bFront) {
									mCPos2 = mHero.m_ActPos;
									break;
								}
							}
						}
					}
					
					if (mCPos2 == CTeamPos.None) {
						return new CHero[0];
					}
					
					// The column pairs Main_1 with Main_3 and Main_2 with Main_4, the same pairs
					// IsSweep treats as one line; partners are not rechecked with CanBeTarget.
					switch (mCPos2) {
						case CTeamPos.Main_1:
						case CTeamPos.Main_3:
							CHero mlHero2 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_1);
							CHero mrHero2 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_3);
							if (mlHero2 == null) {
								if (mrHero2 == null) {
									return new CHero[0];
								} else {
									return new CHero[] { mrHero2 };
								}
							} else {
								if (mrHero2 == null) {
									return new CHero[] { mlHero2 };
								} else {
									return new CHero[] { mlHero2, mrHero2 };
								}
							}
						
						case CTeamPos.Main_2:
						case CTeamPos.Main_4:
							mlHero2 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_2);
							mrHero2 = m_CTeams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_4);
							if (mlHero2 == null) {
								if (mrHero2 == null) {
									return new CHero[0];
								} else {
									return new CHero[] { mrHero2 };
								}
							} else {
								if (mrHero2 == null) {
									return new CHero[] { mlHero2 };
								} else {
									return new CHero[] { mlHero2, mrHero2 };
								}
							}
						
						default:
							return new CHero[0];
					}
					
				case _SKILLDATA_.Target.ENEMY_RANDOM1:
				case _SKILLDATA_.Target.ENEMY_RANDOM2:
				case _SKILLDATA_.Target.ENEMY_RANDOM3:
					
					// Random rules shuffle the positions, then visit them in that order,
					// collecting living heroes (stone ignored) until the count required by the
					// rule is reached.
					List<CTeamPos> mPosList = new List<CTeamPos>() {
						CTeamPos.Main_1,
						CTeamPos.Main_2,
						CTeamPos.Main_3,
						CTeamPos.Main_4,
					};
					
					List<CTeamPos> mRPosList = new List<CTeamPos>();
					int ami = mPosList.Count;
					// Each round draws a random remaining position and removes it, so all four
					// positions appear exactly once in mRPosList.
					for (int i = 0; i < ami; i++) {
						int mj = Utility.GetRandomInt(mPosList.Count);
						CTeamPos mjPos = mPosList[mj];
						mRPosList.Add(mjPos);
						mPosList.Remove(mjPos);
					}
					
					// At most three heroes are kept, because the loop returns once mK reaches the
					// rule's count. Example for RANDOM2 with shuffled order Main_4, Main_1,
					// Main_2, Main_3 and a dead hero at Main_4: the Main_1 and Main_2 heroes fill
					// slots 0 and 1, and {Main_1 hero, Main_2 hero, null} is returned.
					CHero[] mRS = new CHero[3];
					int mK = 0;
					foreach (CTeamPos mPos in mRPosList) {
						CHero mRH = m_CTeams[t_cTargetTeam].GetHeroByActPos(mPos);
						if (CanBeTarget(mRH, true, false, false)) {
							mRS[mK++] = mRH;
						}
						
						if (mK == 1 && target == _SKILLDATA_.Target.ENEMY_RANDOM1) {
							return mRS;
						}
						
						if (mK == 2 && target == _SKILLDATA_.Target.ENEMY_RANDOM2) {
							return mRS;
						}
						
						if (mK == 3 && target == _SKILLDATA_.Target.ENEMY_RANDOM3) {
							return mRS;
						}
					}
					
					// Reached when too few heroes qualify; unfilled slots stay null.
					return mRS;
			}
		}
		
		// Unknown team key.
		return new CHero[0];
	}

	/// <summary>
	/// 修正人物站位為單行時對搜尋結果影響
	/// </summary>
	/// <remarks>
	/// 讀過排序站位
	/// </remarks>
	/// <param name="t_pos">人物站位</param>
	/// <param name="bUpRowFirst">i前排優</param>
	/// <returns>站位排序索引</returns>
	private int SortActPosByRow(CTeamPos t_pos, bool bUpRowFirst) {
		// Maps a Main position to a search order from 1 to 4. With bUpRowFirst the order is
		// Main_1, Main_2, Main_3, Main_4; otherwise it is Main_3, Main_4, Main_1, Main_2. Any
		// other position returns 0.
		switch (t_pos) {
			case CTeamPos.Main_1:
				if (bUpRowFirst) {
					return 1;
				} else {
					return 3;
				}
			
			case CTeamPos.Main_2:
				if (bUpRowFirst) {
					return 2;
				} else {
					return 4;
				}
			
			case CTeamPos.Main_3:
				if (bUpRowFirst) {
					return 3;
				} else {
					return 1;
				}
			
			case CTeamPos.Main_4:
				if (bUpRowFirst) {
					return 4;
				} else {
					return 2;
				}

			default:
				return 0;
		}
	}
	
	/// <summary>
	/// Inverse of SortActPosByRow for the same flag. Index 1 with bUpRowFirst false gives Main_3,
	/// and SortActPosByRow(Main_3, false) gives 1. Indices outside 1 to 4 give None.
	/// </summary>
	private CTeamPos GetPosBySortIndex(int index, bool bUpRowFirst) {
		if (bUpRowFirst) {
			switch (index) {
				case 1:
					return CTeamPos.Main_1;
				case 2:
					return CTeamPos.Main_2;
				case 3:
					return CTeamPos.Main_3;
				case 4:
					return CTeamPos.Main_4;
				default:
					return CTeamPos.None;
			}
		} else {
			switch (index) {
				case 1:
					return CTeamPos.Main_3;
				case 2:
					return CTeamPos.Main_4;
				case 3:
					return CTeamPos.Main_1;
				case 4:
					return CTeamPos.Main_2;
				default:
					return CTeamPos.None;
			}
		}
	}

	/// <summary>
	/// 掃射的目標搜尋
	/// </summary>
	/// <remarks>
	/// 拿到與發動站位同一掃射線上的目標
	/// </remarks>
	/// <param name="t_ActPos">主技能發動者</param>
	/// <param name="t_cTargetTeam">搜尋對象隊伍</param>
	/// <param name="bAlive">是否找活著的</param>
	/// <param name="bStoneRule">需不需要檢查石化條件</param>
	/// <returns>挑出的一蛇人</returns>
	public CHero[] SearchSweepTargetS(CTeamPos t_ActPos, byte t_cTargetTeam, bool bAlive, bool bStoneRule) {
		// Returns the team's heroes on the same sweep line as t_ActPos that pass CanBeTarget
		// without the front rule; from Main_2 these are the heroes at Main_2 and Main_4.
		List<CHero> mData = new List<CHero>();
		
		if (m_Teams.ContainsKey(t_cTargetTeam)) {
			foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
				if (mHero == null || IsSweep(t_ActPos, mHero.m_ActPos) == false) {
					continue;
				}
				
				if (CanBeTarget(mHero, bAlive, false, bStoneRule)) {
					mData.Add(mHero);
				}
			}
		}
		
		return mData.ToArray();
	}

	/// <summary>
	/// Sweep lines pair Main_1 with Main_3 and Main_2 with Main_4. A position always matches
	/// itself, including None or a sub position, which otherwise match nothing.
	/// </summary>
	public static bool IsSweep(CTeamPos aActPos, CTeamPos bActPos) {
		if (aActPos == bActPos) {
			return true;
		}
		
		switch (aActPos) {
			case CTeamPos.Main_1:
				if (bActPos == CTeamPos.Main_3) {
					return true;
				}
				break;
			case CTeamPos.Main_2:
				if (bActPos == CTeamPos.Main_4) {
					return true;
				}
				break;
			case CTeamPos.Main_3:
				if (bActPos == CTeamPos.Main_1) {
					return true;
				}
				break;
			case CTeamPos.Main_4:
				if (bActPos == CTeamPos.Main_2) {
					return true;
				}
				break;
		}
		
		return false;
	}

	/// <summary>
	/// 穿刺的目標搜尋
	/// </summary>
	/// <remarks>
	/// 拿到與發動站位同一穿刺線上的目標
	/// </remarks>
	/// <param name="t_ActPos">主技能發動者</param>
	/// <param name="t_cTargetTeam">搜尋對象隊伍</param>
	/// <param name="bAlive">是否找活著的</param>
	/// <param name="bStoneRule">需不需要檢查石化條件</param>
	/// <returns>挑出的一蛇人</returns>
	public CHero[] SearchThroughTargetS(CTeamPos t_ActPos, byte t_cTargetTeam, bool bAlive, bool bStoneRule) {
		// Same as SearchSweepTargetS but filtered with IsThrough.
		List<CHero> mData = new List<CHero>();
		
		if (m_Teams.ContainsKey(t_cTargetTeam)) {
			foreach (CHero mHero in m_CTeams[t_cTargetTeam].m_Heros.Values) {
				if (mHero == null || IsThrough(t_ActPos, mHero.m_ActPos) == false) {
					continue;
				}

				if (CanBeTarget(mHero, bAlive, false, bStoneRule)) {
					mData.Add(mHero);
				}
			}
		}
		
		return mData.ToArray();
	}
	
	/// <summary>
	/// Through lines pair Main_1 with Main_2 and Main_3 with Main_4, the same pairs the
	/// ENEMY_THROUGH search uses.
	/// </summary>
	public static bool IsThrough(CTeamPos aActPos, CTeamPos bActPos) {
		if (aActPos == bActPos) {
			return true;
		}
		
		switch (aActPos) {
			case CTeamPos.Main_1:
				if (bActPos == CTeamPos.Main_2) {
					return true;
				}
				break;
			case CTeamPos.Main_2:
				if (bActPos == CTeamPos.Main_1) {
					return true;
				}
				break;
			case CTeamPos.Main_3:
				if (bActPos == CTeamPos.Main_4) {
					return true;
				}
				break;
			case CTeamPos.Main_4:
				if (bActPos == CTeamPos.Main_3) {
					return true;
				}
				break;
		}
		
		return false;
	}

	//單個人物的綜合判斷
	/// <summary>
	/// 判斷人物位是否為有效目標
	/// </summary>
	/// <remarks>
	/// 用水狀態、死活狀態、前排優先級、及石化狀態判斷
	/// </remarks>
	/// <param name="TargetHero">目標人物</param>
	/// <param name="bAlive">需不需要確定正確狀態</param>
	/// <param name="bFrontRule">需不需要確認敵對非前排物件</param>
	/// <param name="bStoneRule">是否需檢查石化狀態</param>
	/// <returns>是否有效</returns>
	public bool CanBeTarget(CHero TargetHero, bool bAlive, bool bFrontRule, bool bStoneRule) {
		// Tests one hero against the rules; null is never a target.
		if (TargetHero == null) {
			return false;
		}
		
		// bAlive is exclusive: true accepts only HP above 0 and false only HP at or below 0, so a
		// search for the dead never returns the living.
		if (TargetHero.nHP <= 0) {
			if (bAlive) {
				return false;
			}
		}
		else {
			if (bAlive == false) {
				return false;
			}
		}
		
		// Stoned heroes are refused only when the stone rule is requested.
		if (bStoneRule && TargetHero.bStone) {
			return false;
		}
		
		// Only Main positions qualify; None and the two sub positions are refused.
		if (TargetHero.m_ActPos == CTeamPos.None) {
			return false;
		}
		
		if (TargetHero.m_ActPos == CTeamPos.Sub_1) {
			return false;
		}
		
		if (TargetHero.m_ActPos == CTeamPos.Sub_2) {
			return false;
		}
		
		// Under the front rule, a hero not flagged bFront is refused while any other bFront hero
		// of its team would itself be accepted under the same rules. Example: a back hero is
		// skipped while a living front ally stands, and becomes valid once that ally dies (with
		// bAlive true).
		if (bFrontRule && TargetHero.bFront == false) {
			if (m_Teams.ContainsKey(TargetHero.m_cTeam)) {
				TELRELIN.Battle.CTeam mTeam = m_CTeams[TargetHero.m_cTeam];
				if (mTeam != null) {
					foreach (CHero mHero in mTeam.m_Heros.Values) {
						if (ReferenceEquals(mHero, TargetHero)) {
							continue;
						}
						if (mHero.bFront) {
							// The recursion stops after one level, because the hero passed in is
							// bFront and so skips this block.
							if (CanBeTarget(mHero, bAlive, bFrontRule, bStoneRule)) {
								return false;
							}
						}
					}
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// 技能發動判斷
	/// </summary>
	/// <remarks>
	/// 依技能類型發動或暫停，均會一次呼叫runBuff
	/// </remarks>
	/// <param name="ActSkill">來源技能</param>
	/// <param name="ActHero">來源人物</param>
	/// <param name="TargetHero">目標人物</param>
	/// <returns>是否有效</returns>
	public bool SkillAct(CSkill ActSkill, CHero ActHero, CHero TargetHero) {
		// Works out the timing passed to damage, healing and buffs, then resolves the effect by
		// cActType: 0 applies the two skill buffs, 1 deals damage then buffs, and 2 heals then
		// buffs. Damage and healing fail on a target at 0 HP, and then no buffs are applied; an
		// unknown cActType returns false.
		float mMaxDelaySec = 0;
		float mMaxActSec = 0;
		bool mIsCast = false;
		bool mIsMove = false;

		if (ActSkill.SkillPicData != null) {								//existence of skill act effect 
			mIsCast = (ActSkill.SkillPicData.cMove > 0 ? true : false);
			mIsMove = (ActSkill.SkillData.cType == 1 ? true : false);

			// The largest of the two hit delays and the largest of the two hit durations are used.
			// Example: delays 0.3 and 0.8, a cMove above 0 and cType 1 give 0.8 + 0.5 + 1.5 = 2.8
			// seconds, the same offsets BattleSkillAct adds to each effect.
			if (ActSkill.SkillPicData.fHitDelay1 > mMaxDelaySec) {
				mMaxDelaySec = ActSkill.SkillPicData.fHitDelay1;
			}
			if (ActSkill.SkillPicData.fHitDelay2 > mMaxDelaySec) {
				mMaxDelaySec = ActSkill.SkillPicData.fHitDelay2;
			}
			if (ActSkill.SkillPicData.fHitSec1 > mMaxActSec) {
				mMaxActSec = ActSkill.SkillPicData.fHitSec1;
			}
			if (ActSkill.SkillPicData.fHitSec2 > mMaxActSec) {
				mMaxActSec = ActSkill.SkillPicData.fHitSec2;
			}
			if (mIsCast) {
				mMaxDelaySec += 0.5f;
			}
			if (mIsMove) {
				mMaxDelaySec += 1.5f;
			}
		}

		//尋找各種技能類型的相對附加特效
		if (ActSkill.SkillData.cActType == 0) {
			// Buff-only skills succeed even when both buffs are empty or miss, since SkillBuff
			// results are not checked.
			SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, mMaxDelaySec, false, true);
			SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, mMaxDelaySec, false, true);
			return true;
		} else if (ActSkill.SkillData.cActType == 1) {
			if (SkillDmg(ActSkill, ActHero, TargetHero, mMaxDelaySec, mMaxActSec)) {
				_SKILLDATA_ mActHeroSkill = null;
				_SKILLDATA_ mTargetHeroSkill = null;
				
				// A weapon buff replaces the skill's own buffs only for cType 0 skills on an actor
				// with weapon buff data. When GetSkill maps nothing it returns null, and the
				// skill's own buffs apply.
				if (ActSkill.SkillData.cType == 0 && ActHero.m_WeaponBuffData != null) {
					mActHeroSkill = GetSkill(ActHero, true);
				}
				
				if (mActHeroSkill != null) {
					SkillBuff(mActHeroSkill.uBuff1, mActHeroSkill.fBProb1, ActHero, TargetHero, mMaxDelaySec, true, true);
					SkillBuff(mActHeroSkill.uBuff2, mActHeroSkill.fBProb2, ActHero, TargetHero, mMaxDelaySec, true, true);
				} else {
					SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, mMaxDelaySec, false, true);
					SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, mMaxDelaySec, false, true);
				}
				
				// After every accepted hit, the defender's armor buff is applied to the defender
				// itself, with the defender as source and isWeapon false.
				if (TargetHero.m_ArmorBuffData != null) {
					mTargetHeroSkill = GetSkill(TargetHero, false);
					if (mTargetHeroSkill != null) {
						SkillBuff(mTargetHeroSkill.uBuff1, mTargetHeroSkill.fBProb1, TargetHero, TargetHero, mMaxDelaySec, true, false);
						SkillBuff(mTargetHeroSkill.uBuff2, mTargetHeroSkill.fBProb2, TargetHero, TargetHero, mMaxDelaySec, true, false);
					}
				}
				
				return true;
			} else {
				return false;
			}
		} else if (ActSkill.SkillData.cActType == 2) {
			// Healing adds its buffs only after SkillRecovery accepts the target.
			if (SkillRecovery(ActSkill, ActHero, TargetHero, mMaxDelaySec, mMaxActSec)) {
				SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, mMaxDelaySec, false, true);
				SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, mMaxDelaySec, false, true);
				return true;
			} else {
				return false;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Turns a hero's equipment buff into a skill record: the buff type selects a fixed buff id for
	/// uBuff1, and the equipment's fProb becomes fBProb1. The values are written into the hero's
	/// own m_WeaponBuffSkill or m_ArmorBuffSkill object, so they remain there after the call. Types
	/// without a case return null.
	/// </summary>
	public _SKILLDATA_ GetSkill(CHero aHero, bool isWeapon) {
		if (isWeapon) {
			_SKILLDATA_ aSkill = aHero.m_WeaponBuffSkill;
			switch (aHero.m_WeaponBuffData.cBufftype) {
				case 1:
					aSkill.uBuff1 = 15;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 2:
					aSkill.uBuff1 = 16;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 3:
					aSkill.uBuff1 = 17;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 4:
					aSkill.uBuff1 = 11;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 5:
					aSkill.uBuff1 = 12;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 6:
					aSkill.uBuff1 = 13;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 7:
					aSkill.uBuff1 = 14;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 8:
					aSkill.uBuff1 = 18;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				case 17:
					aSkill.uBuff1 = 10;
					aSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
					break;
				default:
					aSkill = null;
					break;
			}
			return aSkill;
		} else {
			_SKILLDATA_ aSkill = aHero.m_ArmorBuffSkill;
			switch (aHero.m_ArmorBuffData.cBufftype) {
				case 11:
					aSkill.uBuff1 = 19;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 12:
					aSkill.uBuff1 = 20;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 13:
					aSkill.uBuff1 = 21;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 14:
					aSkill.uBuff1 = 22;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 1:
					aSkill.uBuff1 = 23;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 2:
					aSkill.uBuff1 = 24;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 3:
					aSkill.uBuff1 = 25;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 18:
					aSkill.uBuff1 = 26;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 15:
					aSkill.uBuff1 = 27;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 8:
					aSkill.uBuff1 = 28;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 19:
					aSkill.uBuff1 = 29;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 10:
					aSkill.uBuff1 = 30;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 17:
					aSkill.uBuff1 = 31;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 16:
					aSkill.uBuff1 = 33;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				case 20:
					aSkill.uBuff1 = 32;
					aSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
					break;
				default:
					aSkill = null;
					break;
			}
			return aSkill;
		}
	}

	/// <summary>
	/// 處林狀態正負異常
	/// </summary>
	/// <remarks>
	/// 狀態參數不夠安全，但應該不會再加新內容了
	/// </remarks>
	/// <param name="uBuffID">狀態ID</param>
	/// <param name="fBuffProb">狀態判定機率(0-1)</param>
	/// <param name="ActHero">行動人物人物</param>
	/// <param name="TargetHero">目標人物</param>
	/// <param name="fDelay">延遲發動時間</param>
	/// <returns>是否有效</returns>
	public bool SkillBuff(uint uBuffID, float fBuffProb, CHero ActHero, CHero TargetHero, float fDelay, bool isEquipBuff = false, bool isWeapon = true) {
		// Applies or refreshes one buff on the target after a single probability roll. A zero id
		// or a target at 0 HP returns false before rolling.
		if (uBuffID == 0) {
			return false;
		}
		
		if (TargetHero.nHP <= 0) {
			return false;
		}
		
		//判讀狀態施展機率
		bool mIsAct = (Utility.GetRandomFloat() <= fBuffProb);
		
		// mIsAct, computed just above, is true when the random float is at most fBuffProb; with
		// 0.25, a roll of 0.2 applies and a roll of 0.3 does not.
		CBuff mTargetBuff = null;
		// A stored null entry is dropped and the buff is treated as new.
		if (TargetHero.m_Buffs.ContainsKey(uBuffID)) {
			//確認舊狀態後，定義其狀態
			mTargetBuff = TargetHero.m_Buffs[uBuffID];
			if (mTargetBuff == null) {
				TargetHero.m_Buffs.Remove(uBuffID);
			}
		}
		// An existing buff only has its duration reset to the data's nBuffDur when the roll
		// succeeds, and the call returns true either way; no second copy is added.
		if (mTargetBuff != null) {
			if (mIsAct) {
				mTargetBuff.nDurTime = mTargetBuff.BuffData.nBuffDur;
			}
			return true;
		}
		
		
		//設定新狀態
		CBuff mBuff = null;
		// Equipment buffs use the constructor that records which equipment side they came from.
		if (isEquipBuff) {
			mBuff = new CBuff(uBuffID, ActHero, true, isWeapon);
		} else {
			mBuff = new CBuff(uBuffID, ActHero);
		}

		//戰鬥反轉機制
		if (BattleCalc.nResistAddHarmLV != 0 && BattleCalc.bisHitWall && _BUFFDATA_.IsResist(mBuff.BuffData.id)) {
			_BUFFDATA_ mRDBuff = new _BUFFDATA_();
			mRDBuff = _BUFFDATA_.CopyData(mBuff.BuffData.id);
			int mLV = BattleCalc.nResistAddHarmLV;
			// When both battle-wide resist settings are active and this is a resist buff, a copy
			// of the buff data has fBuffScale lowered by 0.04 per level before the attributes are
			// recomputed. At level 3 the scale drops by 0.12.
			mRDBuff.fBuffScale -= 0.04f * mLV;
			
			mBuff.BuffAttr.Reset();
			mBuff.BuffAttr.CalcAttr(ActHero, mRDBuff);
		}
		
		if (mBuff.BuffData != null) {
			//如果是濁暗狀態，由judge處理
			if (mBuff.BuffData.cBuffType == (byte) _BUFFDATA_.BuffType.ANTI_DEBUFF) {
				// Anti-debuff buffs never attach themselves. On a successful roll they call
				// AntiDeBuff on the target, and attributes are recomputed only if some nonzero id
				// came back; the call returns true even on a failed roll.
				if (mIsAct) {
					bool mAntiBuffAct = false;
					foreach (uint mBuffId in TargetHero.AntiDeBuff()) {
						if (mBuffId != 0)
							mAntiBuffAct = true;
					}
					
					if (mAntiBuffAct) {
						TargetHero.CalcBuffAttr();
					}
				}
				
				return true;
			}
			
			if (mIsAct) {
				bool mIsAlreadyStateBuff = false;
				// For these four types, a target already holding the same type resists instead of
				// stacking. For HP_RECOVERY-typed buffs whose id is not an HP-recovery buff, the
				// check is whether the target holds NEGATIVE_RESIST.
				switch ((_BUFFDATA_.BuffType)mBuff.BuffData.cBuffType) {
					case _BUFFDATA_.BuffType.DIZZY:														//如果是異常狀態，檢查是否重複
						mIsAlreadyStateBuff = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.DIZZY);
						break;
					case _BUFFDATA_.BuffType.DEF_ADD:
						mIsAlreadyStateBuff = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.DEF_ADD);
						break;
					case _BUFFDATA_.BuffType.CRIT_PROB_ADD:
						mIsAlreadyStateBuff = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.CRIT_PROB_ADD);
						break;
					case _BUFFDATA_.BuffType.SP_RECOVERY:
						mIsAlreadyStateBuff = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.SP_RECOVERY);
						break;
					case _BUFFDATA_.BuffType.HP_RECOVERY:													//如果是負面狀態，檢查是否為HP回復類（不可對對方判讀重複負面效果）
						if (_BUFFDATA_.IsHpRecovery(mBuff.BuffData.id) == false) {
							mIsAlreadyStateBuff = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.NEGATIVE_RESIST);
						}
						break;
				}
				
				// A resist shows a RESIST value text; otherwise attributes are recomputed only
				// when AddBuff accepts the buff.
				if (mIsAlreadyStateBuff) {
					ShowValText(fDelay, 0, BattleCalc.ValTextType.RESIST, 0, TargetHero, false);
				} else {
					if (TargetHero.AddBuff(mBuff)) {
						TargetHero.CalcBuffAttr();
					}
				}
			}
			
			// Returns true whenever buff data exists, even when the roll failed; it returns false
			// only when the CBuff has no BuffData.
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 顯示戰鬥數字
	/// </summary>
	/// <param name="fDelay">延遲出現秒數</param>
	/// <param name="fHitSec">連續時間</param>
	/// <param name="cType">數值類極</param>
	/// <param name="nVal">數值</param>
	/// <param name="aHero">目標人物</param>
	/// <param name="bCrit">是否暴擊</param>
	public void ShowValText(float fDelay, float fHitSec, BattleCalc.ValTextType cType, int nVal, CHero aHero, bool bCrit) {
		// Only a nonzero DMG value has an effect here, starting the hurt animation after fDelay.
		// Other types, zero values, fHitSec and bCrit are ignored.
		if (cType == BattleCalc.ValTextType.DMG && nVal != 0) {
			StartCoroutine(UnitHurt(fDelay, aHero));
		}
	}
	
	/// <summary>
	/// Plays the hurt pose on the hero's view unit after fDelay, then returns it to the wait pose
	/// 0.5 s later; a missing team or unit ends the coroutine silently.
	/// </summary>
	public IEnumerator UnitHurt(float fDelay, CHero aHero) {
		if (m_Teams.ContainsKey(aHero.m_cTeam) == false) {
			yield break;
		}

		BattleTeam aTeam = m_Teams[aHero.m_cTeam];

		if (aTeam.m_Units.ContainsKey(aHero.TeamPos) == false) {
			yield break;
		}

		BattleUnit aUnit = aTeam.m_Units[aHero.TeamPos];

		if (fDelay > 0) {
			yield return new WaitForSeconds(fDelay);
		}

		aUnit.SetHurt();
		yield return new WaitForSeconds(0.5f);
		aUnit.SetWait();
	}

	/// <summary>
	/// 技能傷害
	/// </summary>
	/// <param name="ActSkill">來源技能</param>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="TargetHero">目標人物</param>
	/// <param name="fDelay">延遲發動時間</param>
	/// <param name="fHitSec">連續時間</param>
	/// <returns>是否有效</returns>
	public bool SkillDmg(CSkill ActSkill, CHero ActHero, CHero TargetHero, float fDelay, float fHitSec) {
		// Computes a hit on a living target and returns true; a target at 0 HP returns false.
		// mLoseHP feeds the hit display and the life-tap amount, and the method also settles miss,
		// crit, HP clamping and the sleep check.
		if (TargetHero.nHP <= 0) {
			return false;
		}
		
		bool mIsCrit = false;
		// Buffed attack below 0 is raised to 0.
		int mAtk = ActHero.nATK + ActHero.m_BuffAttr.nATKAdd;
		if (mAtk < 0) {
			mAtk = 0;
		}
		
		int mDef = TargetHero.nDEF + TargetHero.m_BuffAttr.nDEFAdd;
		// A total defense of zero or below becomes 1, because mParam is used as a divisor below and
		// zero would give NaN.
		if (mDef <= 0) {
			mDef = 1;
		}
		// Defense above 1000 switches the formula constants to divisor 3600 and ratio 0.95,
		// instead of 5 and 0.75.
		float mPow = (mDef > 1000) ? 3600 : 5;
		float mRatio = (mDef > 1000) ? 0.95f : 0.75f;		//公式比例常數
		double mParam = ((double)mDef * mDef + (double)mDef * TargetHero.nLevel)/mPow; //變數修改成double，避免int溢位
		// mMag is the defense reduction. Example with defense 100 and target level 10: mParam =
		// (10000 + 1000) / 5 = 2200 and sqrt(2200) ≈ 46.90, so sqrt(46.90 × 2200 + 2200) / 2200 ≈
		// 0.1476. That gives mMag ≈ (1 − 0.1476) × 0.75 ≈ 0.639, leaving about 36% of the raw
		// damage.
		float mMag = (float)(1 - System.Math.Sqrt(System.Math.Sqrt(mParam) * mParam + mParam) / mParam) * mRatio;
		// Attribute multiplier taken from both heroes' cAttrib.
		float mAttrScale = TransData.AttrDmgScale(ActHero.XmlData.cAttrib, TargetHero.XmlData.cAttrib);

		// Raw damage is attack × fAtkScale + fAtkAdd, scaled by the attribute multiplier, the
		// defense factor and the square root of the attacker's level. Continuing the example with
		// attack 200, scale 1, add 0, multiplier 1 and attacker level 4: 200 × 0.361 × 2 ≈ 144.
		int mLoseHP = Utility.ToInt((mAtk * ActSkill.SkillData.fAtkScale + ActSkill.SkillData.fAtkAdd) * mAttrScale * (1f - mMag) * System.Math.Sqrt(ActHero.nLevel));
		float mCritProb = ActHero.fCRIT + ActHero.m_BuffAttr.fCritProbAdd;
		float mEscapeProb = TargetHero.m_BuffAttr.fEscapeRate;
		
		// A crit happens when the random float is at or below the crit chance, and the damage is
		// then multiplied by 1.5.
		if (mCritProb >= Utility.GetRandomFloat()) {
			mIsCrit = true;
			mLoseHP = Utility.ToInt(mLoseHP * 1.5f);
		}
		
		// The two bubble-bomb skills replace the result with a share of the target's max HP plus
		// fAtkAdd, discarding crit and defense.
		if (ActSkill.SkillData.id == _SKILLDATA_.BubbleBomb || ActSkill.SkillData.id == _SKILLDATA_.BubbleBomb2) {
			mLoseHP = Utility.ToInt(TargetHero.nHPMax * ActSkill.SkillData.fAtkScale + ActSkill.SkillData.fAtkAdd);
		}

		// Damage is at least 1, and exactly 1 on a stoned target or one with bResistDamage.
		if (mLoseHP < 1 || TargetHero.bStone || TargetHero.bResistDamage) {
			mLoseHP = 1;
		}
		
		// Evasion is rolled only when the target's escape rate is nonzero.
		if (mEscapeProb != 0 && mEscapeProb >= Utility.GetRandomFloat()) {
			TargetHero.bMiss = true;
		}
		
		// A hit shows the damage and heals the attacker by loss × fDmgToHPRate (truncated) plus
		// fDmgToHPAdd, capped at nHPMax. A miss clears bMiss again and shows 0, which ShowValText
		// ignores.
		if (!TargetHero.bMiss) {
			ShowValText(fDelay, fHitSec, BattleCalc.ValTextType.DMG, mLoseHP, TargetHero, mIsCrit);
			int mLifeTap = (int) (mLoseHP * ActHero.m_BuffAttr.fDmgToHPRate) + ActHero.m_BuffAttr.fDmgToHPAdd;
			ActHero.nHP = ActHero.nHP + mLifeTap > ActHero.nHPMax ? ActHero.nHPMax : ActHero.nHP + mLifeTap;
			ShowValText(fDelay, fHitSec, BattleCalc.ValTextType.HP_RECOVER, mLifeTap, ActHero, false);
		} else {
			TargetHero.bMiss = false;
			ShowValText(fDelay, fHitSec, BattleCalc.ValTextType.DMG, 0, TargetHero, false);
		}
		
		// HP is never left negative.
		if (TargetHero.nHP < 0) {
			TargetHero.nHP = 0;
		}
		
		// AntiSleep is called on a bSleep target after any accepted hit, miss included, and its
		// attributes are recomputed.
		if (TargetHero.bSleep) {
			uint[] mBuff = TargetHero.AntiSleep();
			TargetHero.CalcBuffAttr();
		}
		
		return true;
	}

	/// <summary>
	/// 技能治療
	/// </summary>
	/// <param name="ActSkill">來源技能</param>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="TargetHero">目標人物</param>
	/// <param name="fDelay">延遲發動時間</param>
	/// <param name="fHitSec">連續時間</param>
	/// <returns>是否有效</returns>
	public bool SkillRecovery(CSkill ActSkill, CHero ActHero, CHero TargetHero, float fDelay, float fHitSec) {
		// Heals a living target by attack × fAtkScale + fAtkAdd, using the same crit roll and ×1.5
		// as damage; a target at 0 HP is rejected.
		if (TargetHero.nHP <= 0) {
			return false;
		}
		
		bool mIsCrit = false;
		int mAtk = ActHero.nATK + ActHero.m_BuffAttr.nATKAdd;
		if (mAtk < 0) {
			mAtk = 0;
		}
		
		int mGetHp = Utility.ToInt(mAtk * ActSkill.SkillData.fAtkScale + ActSkill.SkillData.fAtkAdd);
		float mCritProb = ActHero.fCRIT + ActHero.m_BuffAttr.fCritProbAdd;
		
		if (mCritProb >= Utility.GetRandomFloat()) {
			mIsCrit = true;
			mGetHp = Utility.ToInt(mGetHp * 1.5f);
		}
		
		// Bubble-heal skills heal a share of the target's max HP plus fAtkAdd instead.
		if (ActSkill.SkillData.id == _SKILLDATA_.BubbleHeal || ActSkill.SkillData.id == _SKILLDATA_.BubbleHeal2) {
			mGetHp = Utility.ToInt(TargetHero.nHPMax * ActSkill.SkillData.fAtkScale + ActSkill.SkillData.fAtkAdd);
		}

		// At least 1 HP is restored.
		if (mGetHp < 1) {
			mGetHp = 1;
		}
		
		// The result is capped at nHPMax: a target at 90 of 100 HP healed by 25 ends at 100.
		TargetHero.nHP += mGetHp;
		if (TargetHero.nHP > TargetHero.nHPMax) {
			TargetHero.nHP = TargetHero.nHPMax;
		}
		
		// The HP_RECOVER text is passed on, though ShowValText reacts only to damage.
		ShowValText(fDelay, fHitSec, BattleCalc.ValTextType.HP_RECOVER, mGetHp, TargetHero, mIsCrit);
		
		return true;
	}

	/// <summary>
	/// 觸發戰鬥演出
	/// </summary>
	/// <remarks>
	/// 依演出呼叫組合觸發演出
	/// </remarks>
	/// <param name="ActSkill">來源技能</param>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="TargetHeros">目標人物</param>
	public void BattleSkillAct(CSkill ActSkill, CHero ActHero, CHero[] TargetHeros) {
		// Schedules all presentation for one cast. Acting and targeting flags are set first and
		// cleared by the coroutines started here. Without picture data, only a 0.5 s attack pose
		// plays and targeting clears at once.
		ActHero.bActing = true;
		foreach (CHero mHero in TargetHeros) {
			if (mHero != null) {
				mHero.bTargeting = true;
			}
		}

		// The start delay of 0.5 s is raised to the longest fAtkSec + fAtkDelay among active act
		// slots; it becomes the length of the actor's pose or move.
		float mMaxDelaySec = 0.5f;									//起始延遲時間
		float mMinActSec = 0;										//最小技能施展延遲時間
		float mMaxActSec = 0;										//最小技能碰觸延遲時間
		if (ActSkill.SkillPicData == null) {
			StartCoroutine(WaitForSkillActing(ActHero, mMaxDelaySec, false));
			StartCoroutine(WaitTargeting(0, 0, ActHero, TargetHeros, false, false));
			return;
		}
		
		// Two timing offsets run through everything below: a cMove above 0 adds 0.5 s, and cType 1
		// adds 1.5 s plus a cut-in.
		bool mIsCast = (ActSkill.SkillPicData.cMove > 0 ? true : false);
		bool mIsMove = (ActSkill.SkillData.cType == 1 ? true : false);
		if (mIsMove) {	
			ActHero.bSkillCutIn = true;
			StartCoroutine(SkillCutInShow(ActHero));
		}
		
		//第一組技能發動並找出最大的攻擊前動作時間
		if (ActSkill.SkillPicData.cType1 > 0 && ActSkill.SkillPicData.pAct1 != string.Empty && ActSkill.SkillPicData.fAtkSec1 > 0) {
			if (ActSkill.SkillPicData.fAtkSec1 + ActSkill.SkillPicData.fAtkDelay1 > mMaxDelaySec) {		//加延遲的表演所需要時間 比 現在最大的時間 還大 則更新為最大時間
				mMaxDelaySec = ActSkill.SkillPicData.fAtkSec1 + ActSkill.SkillPicData.fAtkDelay1;
			}

			// An act slot runs only with a type above 0, a non-empty path and a positive duration.
			// Example: delay 0.2, duration 0.6, with both offsets set: the effect starts at 0.2 +
			// 0.5 + 1.5 = 2.2 s, and mMaxDelaySec becomes 0.8 if no slot runs longer.
			float mDelay = ActSkill.SkillPicData.fAtkDelay1;					//取得技能延遲時間
			// 0 doubles as unset, so the smallest nonzero delay is kept, and a slot with delay 0
			// is replaced by a later slot's delay. This value times the act sound.
			if (mMinActSec == 0 || mMinActSec > mDelay) {						//更新當下的最小技能延遲時間
				mMinActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			// Types 5 and 6 spawn one effect per target; other types play once, against the first
			// target only.
			if (ActSkill.SkillPicData.cType1 == 5 || ActSkill.SkillPicData.cType1 == 6) {		//可以同一時間多體
				foreach (CHero aHero in TargetHeros) {
					SkillActing(ActSkill.SkillPicData.cType1, ActSkill.SkillPicData.pAct1, ActSkill.SkillPicData.fAtkSec1, mDelay, ActHero, aHero);
				}
			} else {
				SkillActing(ActSkill.SkillPicData.cType1, ActSkill.SkillPicData.pAct1, ActSkill.SkillPicData.fAtkSec1, mDelay, ActHero, TargetHeros[0]);
			}
		}
		//第二組技能發動並找出最大的攻擊前動作時間
		if (ActSkill.SkillPicData.cType2 > 0 && ActSkill.SkillPicData.pAct2 != string.Empty && ActSkill.SkillPicData.fAtkSec2 > 0) {
			// Slots 2 to 4 repeat the same rules with their own fields.
			if (ActSkill.SkillPicData.fAtkSec2 + ActSkill.SkillPicData.fAtkDelay2 > mMaxDelaySec) {
				mMaxDelaySec = ActSkill.SkillPicData.fAtkSec2 + ActSkill.SkillPicData.fAtkDelay2;
			}

			float mDelay = ActSkill.SkillPicData.fAtkDelay2;
			if (mMinActSec == 0 || mMinActSec > mDelay) {
				mMinActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cType2 == 5 || ActSkill.SkillPicData.cType2 == 6) {		//可以同一時間多體
				foreach (CHero aHero in TargetHeros) {
					SkillActing(ActSkill.SkillPicData.cType2, ActSkill.SkillPicData.pAct2, ActSkill.SkillPicData.fAtkSec2, mDelay, ActHero, aHero);
				}
			} else {
				SkillActing(ActSkill.SkillPicData.cType2, ActSkill.SkillPicData.pAct2, ActSkill.SkillPicData.fAtkSec2, mDelay, ActHero, TargetHeros[0]);
			}
		}
		//第三組技能發動並找出最大的攻擊前動作時間
		if (ActSkill.SkillPicData.cType3 > 0 && ActSkill.SkillPicData.pAct3 != string.Empty && ActSkill.SkillPicData.fAtkSec3 > 0) {
			if (ActSkill.SkillPicData.fAtkSec3 + ActSkill.SkillPicData.fAtkDelay3 > mMaxDelaySec) {
				mMaxDelaySec = ActSkill.SkillPicData.fAtkSec3 + ActSkill.SkillPicData.fAtkDelay3;
			}

			float mDelay = ActSkill.SkillPicData.fAtkDelay3;
			if (mMinActSec == 0 || mMinActSec > mDelay) {
				mMinActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cType3 == 5 || ActSkill.SkillPicData.cType3 == 6) {		//可以同一時間多體
				foreach (CHero aHero in TargetHeros) {
					SkillActing(ActSkill.SkillPicData.cType3, ActSkill.SkillPicData.pAct3, ActSkill.SkillPicData.fAtkSec3, mDelay, ActHero, aHero);
				}
			} else {
				SkillActing(ActSkill.SkillPicData.cType3, ActSkill.SkillPicData.pAct3, ActSkill.SkillPicData.fAtkSec3, mDelay, ActHero, TargetHeros[0]);
			}
		}
		//第四組技能發動並找出最大的攻擊前動作時間
		if (ActSkill.SkillPicData.cType4 > 0 && ActSkill.SkillPicData.pAct4 != string.Empty && ActSkill.SkillPicData.fAtkSec4 > 0) {
			if (ActSkill.SkillPicData.fAtkSec4 + ActSkill.SkillPicData.fAtkDelay4 > mMaxDelaySec) {
				mMaxDelaySec = ActSkill.SkillPicData.fAtkSec4 + ActSkill.SkillPicData.fAtkDelay4;
			}

			float mDelay = ActSkill.SkillPicData.fAtkDelay4;
			if (mMinActSec == 0 || mMinActSec > mDelay) {
				mMinActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cType4 == 5 || ActSkill.SkillPicData.cType4 == 6) {		//可以同一時間多體
				foreach (CHero aHero in TargetHeros) {
					SkillActing(ActSkill.SkillPicData.cType4, ActSkill.SkillPicData.pAct4, ActSkill.SkillPicData.fAtkSec4, mDelay, ActHero, aHero);
				}
			} else {
				SkillActing(ActSkill.SkillPicData.cType4, ActSkill.SkillPicData.pAct4, ActSkill.SkillPicData.fAtkSec4, mDelay, ActHero, TargetHeros[0]);
			}
		}

		// For hit slots, mMinHitDealy keeps the largest hit delay and mMaxHitSec the longest hit
		// duration, which decide when targeting clears. mMaxActSec keeps the smallest hit delay,
		// which times the hit sound.
		float mMinHitDealy = 0;									//最大技能碰觸延遲時間
		float mMaxHitSec = 0;									//最大技能碰觸持續時間
		
		//第一組技能接觸並找出最大的接觸前動作時間
		if (ActSkill.SkillPicData.cHitType1 > 0 && ActSkill.SkillPicData.pHit1 != string.Empty && ActSkill.SkillPicData.fHitSec1 > 0) {
			if (ActSkill.SkillPicData.fHitDelay1 > mMinHitDealy) {
				mMinHitDealy = ActSkill.SkillPicData.fHitDelay1;
			}
			if (ActSkill.SkillPicData.fHitSec1 > mMaxHitSec) {
				mMaxHitSec = ActSkill.SkillPicData.fHitSec1;
			}

			float mDelay = ActSkill.SkillPicData.fHitDelay1;					//取得技能延遲時間
			if (mMaxActSec == 0 || mMaxActSec > mDelay) {						//更新當下的最小碰觸延遲時間
				mMaxActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			// Hit types 1 and 2 play on every target; other hit types play once, on the first
			// target.
			if (ActSkill.SkillPicData.cHitType1 == 1 || ActSkill.SkillPicData.cHitType1 == 2) {
				foreach (CHero aHero in TargetHeros) {
					SkillHitting(ActSkill.SkillPicData.cHitType1, ActSkill.SkillPicData.pHit1, ActSkill.SkillPicData.fHitSec1, mDelay, aHero);
				}
			} else {
				SkillHitting(ActSkill.SkillPicData.cHitType1, ActSkill.SkillPicData.pHit1, ActSkill.SkillPicData.fHitSec1, mDelay, TargetHeros[0]);
			}
		}
		//第二組技能接觸並找出最大的接觸前動作時間
		if (ActSkill.SkillPicData.cHitType2 > 0 && ActSkill.SkillPicData.pHit2 != string.Empty && ActSkill.SkillPicData.fHitSec2 > 0) {
			if (ActSkill.SkillPicData.fHitDelay2 > mMinHitDealy) {
				mMinHitDealy = ActSkill.SkillPicData.fHitDelay2;
			}
			if (ActSkill.SkillPicData.fHitSec2 > mMaxHitSec) {
				mMaxHitSec = ActSkill.SkillPicData.fHitSec2;
			}

			float mDelay = ActSkill.SkillPicData.fHitDelay2;
			if (mMaxActSec == 0 || mMaxActSec > mDelay) {
				mMaxActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cHitType2 == 1 || ActSkill.SkillPicData.cHitType2 == 2) {
				foreach (CHero aHero in TargetHeros) {
					SkillHitting(ActSkill.SkillPicData.cHitType2, ActSkill.SkillPicData.pHit2, ActSkill.SkillPicData.fHitSec2, mDelay, aHero);
				}
			} else {
				SkillHitting(ActSkill.SkillPicData.cHitType2, ActSkill.SkillPicData.pHit2, ActSkill.SkillPicData.fHitSec2, mDelay, TargetHeros[0]);
			}
		}
		//第三組技能接觸並找出最大的接觸前動作時間
		if (ActSkill.SkillPicData.cHitType3 > 0 && ActSkill.SkillPicData.pHit3 != string.Empty && ActSkill.SkillPicData.fHitSec3 > 0) {
			if (ActSkill.SkillPicData.fHitDelay3 > mMinHitDealy) {
				mMinHitDealy = ActSkill.SkillPicData.fHitDelay3;
			}
			if (ActSkill.SkillPicData.fHitSec3 > mMaxHitSec) {
				mMaxHitSec = ActSkill.SkillPicData.fHitSec3;
			}

			float mDelay = ActSkill.SkillPicData.fHitDelay3;
			if (mMaxActSec == 0 || mMaxActSec > mDelay) {
				mMaxActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cHitType3 == 1 || ActSkill.SkillPicData.cHitType3 == 2) {
				foreach (CHero aHero in TargetHeros) {
					SkillHitting(ActSkill.SkillPicData.cHitType3, ActSkill.SkillPicData.pHit3, ActSkill.SkillPicData.fHitSec3, mDelay, aHero);
				}
			} else {
				SkillHitting(ActSkill.SkillPicData.cHitType3, ActSkill.SkillPicData.pHit3, ActSkill.SkillPicData.fHitSec3, mDelay, TargetHeros[0]);
			}
		}
		//第四組技能接觸並找出最大的接觸前動作時間
		if (ActSkill.SkillPicData.cHitType4 > 0 && ActSkill.SkillPicData.pHit4 != string.Empty && ActSkill.SkillPicData.fHitSec4 > 0) {
			if (ActSkill.SkillPicData.fHitDelay4 > mMinHitDealy) {
				mMinHitDealy = ActSkill.SkillPicData.fHitDelay4;
			}
			if (ActSkill.SkillPicData.fHitSec4 > mMaxHitSec) {
				mMaxHitSec = ActSkill.SkillPicData.fHitSec4;
			}

			float mDelay = ActSkill.SkillPicData.fHitDelay4;
			if (mMaxActSec == 0 || mMaxActSec > mDelay) {
				mMaxActSec = mDelay;
			}

			if (mIsCast) {
				mDelay += 0.5f;
			}
			if (mIsMove) {
				mDelay += 1.5f;
			}

			if (ActSkill.SkillPicData.cHitType4 == 1 || ActSkill.SkillPicData.cHitType4 == 2) {
				foreach (CHero aHero in TargetHeros) {
					SkillHitting(ActSkill.SkillPicData.cHitType4, ActSkill.SkillPicData.pHit4, ActSkill.SkillPicData.fHitSec4, mDelay, aHero);
				}
			} else {
				SkillHitting(ActSkill.SkillPicData.cHitType4, ActSkill.SkillPicData.pHit4, ActSkill.SkillPicData.fHitSec4, mDelay, TargetHeros[0]);
			}
		}
		
		// WaitTargeting receives the move flag as bCast (adding 1.5 s) and the cast flag as bMove
		// (adding 0.5 s), the same offsets the hit effects received. The two sound coroutines take
		// the flags in the same order.
		StartCoroutine(WaitTargeting(mMinHitDealy, mMaxHitSec, ActHero, TargetHeros, mIsMove, mIsCast));
		
		//依據各種狀態發動技能發動的聲音func
		StartCoroutine(SkillActSound(mIsMove, mIsCast, mMinActSec, ActSkill));
		
		// With a cMove above 0, the actor runs to the first target and back in SkillMoving;
		// otherwise it attacks or casts in place.
		if (mIsCast) {									//當有移動時開啟移動特效
			StartCoroutine(SkillMoving(ActHero, TargetHeros[0], mMaxDelaySec, mIsMove));
		} else {										//沒有移動則待打
			StartCoroutine(WaitForSkillActing(ActHero, mMaxDelaySec, mIsMove));
		}
		
		//依據各種狀態發動技能碰面的聲音func
		StartCoroutine(SkillHitSound(mIsMove, mIsCast, mMaxActSec, ActSkill));
	}

	/// <summary>
	/// 技能特寫演出
	/// </summary>
	/// <param name="ActHero">來源人物人物</param>
	public IEnumerator SkillCutInShow(CHero ActHero) {
		// Plays the cut-in sound and the hero's skill voice, then shows a SkillCutIn object over
		// the battle for 1 s. It fades the object for 0.5 s, destroys it and clears bSkillCutIn.
		GData.soundManager.PlaySound("battle_cutin", "ResDATA/SOUND", true);
		GData.soundManager.PlayVoice(ActHero.GroupData.pVSkill, ActHero.GroupData.pVPack, true);

		SkillCutIn aSkillCutIn = GData.dataLoadManager.LoadObject("SkillCutIn", "ResGUI/BattleWnd/").GetComponent<SkillCutIn>();
		aSkillCutIn.Init();
		aSkillCutIn.transform.parent = transform;

		Vector3 vHeroFrom;
		Vector3 vHeroTo;
		Vector3 vSkillFrom;
		Vector3 vSkillTo;
		// The hero slides in from the actor's side and the skill art from the opposite side. An
		// actor on TeamIndex(true) gets the hero moving from x = -720 to 0 and the art from 720 to
		// 180; the other side is mirrored.
		if (ActHero.m_cTeam == BattleCalc.TeamIndex(true)) {
			vHeroFrom = new Vector3(-720, 0, -5);
			vHeroTo = new Vector3(0, 0, -5);
			vSkillFrom = new Vector3(720, 0, -10);
			vSkillTo = new Vector3(180, 0, -10);
		} else {
			vHeroFrom = new Vector3(720, 0, -5);
			vHeroTo = new Vector3(0, 0, -5);
			vSkillFrom = new Vector3(-720, 0, -10);
			vSkillTo = new Vector3(-180, 0, -10);
		}

		aSkillCutIn.transform.localPosition = new Vector3(0, 0, -50);
		aSkillCutIn.transform.eulerAngles = Vector3.zero;
		aSkillCutIn.transform.localScale = Vector3.one;
		NGUITools.SetActive(aSkillCutIn.gameObject, true);

		aSkillCutIn.SetData(ActHero);
		aSkillCutIn.HeroTween(vHeroFrom, vHeroTo);
		aSkillCutIn.SkillTween(vSkillFrom, vSkillTo);
		yield return new WaitForSeconds(1.0f);

		// Particle emission stops before the fade, so the particles die out during the last 0.5 s.
		ParticleScaler.SetParticleEmit(aSkillCutIn.m_Effect, false);
		aSkillCutIn.AlphaTween();
		yield return new WaitForSeconds(0.5f);

		if (aSkillCutIn.gameObject != null) {
			Destroy(aSkillCutIn.gameObject);
		}
		if (aSkillCutIn != null) {
			Destroy(aSkillCutIn);
		}

		ActHero.bSkillCutIn = false;
	}

	/// <summary>
	/// 觸發特效施展時間
	/// </summary>
	/// <remarks>
	/// 計算觸發攻方施展時間
	/// </remarks>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="fMaxSkillActSec">最大技能施展時間</param>
	/// <param name="bCast">是否咏唱</param>
	/// <returns>是否有效</returns>
	public IEnumerator WaitForSkillActing(CHero ActHero, float fMaxSkillActSec, bool bCast) {
		// Plays the actor's attack or cast pose in place for fMaxSkillActSec, then returns it to
		// wait and clears bActing. bCast here is the move flag from BattleSkillAct; it adds a 1.5
		// s lead-in equal to the cut-in's total length.
		if (bCast) {
			yield return new WaitForSeconds(1.5f);
		}

		BattleTeam ActTeam = null;
		BattleUnit ActUnit = null;
		if (ActHero != null && m_Teams.ContainsKey(ActHero.m_cTeam)) {
			ActTeam = m_Teams[ActHero.m_cTeam];
			if (ActTeam.m_Units.ContainsKey(ActHero.TeamPos)) {
				ActUnit = ActTeam.m_Units[ActHero.TeamPos];
			}
		}
		// Without a view unit only the flag is cleared, so bActing is still released when no unit
		// exists.
		if (ActTeam == null || ActUnit == null) {
			ActHero.bActing = false;
			yield break;
		}

		//重播施展動畫時間
		if (bCast) {
			ActUnit.SetCast();
		} else {
			ActUnit.SetAtk();
		}
		yield return new WaitForSeconds(fMaxSkillActSec);
		ActUnit.SetWait();

		ActHero.bActing = false;
	}

	/// <summary>
	/// 觸發目標動作時間
	/// </summary>
	/// <remarks>
	/// 計算觸發攻方防守時間
	/// </remarks>
	/// <param name="fHitDelay">延遲發動時間</param>
	/// <param name="fHitSec">連續時間</param>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="TargetHeros">目標人物</param>
	/// <param name="bMove">是否移動施放</param>
	/// <param name="bCast">是否咏唱</param>
	/// <returns>是否有效</returns>
	public IEnumerator WaitTargeting(float fHitDelay, float fHitSec, CHero ActHero, CHero[] TargetHeros, bool bCast, bool bMove) {
		// Keeps targets flagged until the hit effects have had time to play: hit delay plus
		// offsets plus the longest hit duration. Example: delay 0.4, duration 0.6 and both flags
		// give 0.4 + 0.5 + 1.5 + 0.6 = 3.0 s.
		float mWait = fHitDelay;
		if (bMove) {
			mWait += 0.5f;
		}
		if (bCast) {
			mWait += 1.5f;
		}
		
		if (mWait > 0) {
			yield return new WaitForSeconds(mWait);
		}
		
		if (fHitSec > 0) {
			yield return new WaitForSeconds(fHitSec);
		}
		
		foreach (CHero aHero in TargetHeros) {
			if (aHero != null) {
				aHero.bTargeting = false;
			}
		}
	}

	/// <summary>
	/// 觸發技能表演
	/// </summary>
	/// <remarks>
	/// 施展演出的方法：
	/// 1. 序列動畫: 由模型動畫分段來施展或延展動作
	/// 2. 粒子動畫: 使用粒子來施展、延展、反射、特地時間或常駐演出
	/// </remarks>
	/// <param name="cType">技能種類</param>
	/// <param name="pAct">預作放</param>
	/// <param name="fAtkSec">施展秒數</param>
	/// <param name="fAtkDelay">施展延遲時間</param>
	/// <param name="ActHero">來源人物人物</param>
	/// <param name="TargetHero">目標人物</param>
	public void SkillActing(byte cType, string pAct, float fAtkSec, float fAtkDelay, CHero ActHero, CHero TargetHero) {
		// Requests the effect prefab asynchronously and hands the result to SkillActingBack.
		// Nothing loads for an empty path or when the battle-effect setting is 0 (its default is
		// 1).
		if (string.IsNullOrEmpty(pAct)) {
			return;
		}
		
		if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1) == 0) {
			return;
		}
		
		SkillActObj mObj = null;
		// A leading '*' is stripped from the path and turns off mirroring for that effect.
		if (pAct[0] == '*') {
			mObj = new SkillActObj(cType, pAct.Substring(1), true, fAtkDelay, fAtkSec, ActHero, TargetHero, (ActHero.m_cTeam == 1 ? true : false));
		} else {
			mObj = new SkillActObj(cType, pAct, false, fAtkDelay, fAtkSec, ActHero, TargetHero, (ActHero.m_cTeam == 1 ? true : false));
		}
		
		// mObj travels through the loader as the callback context, keeping targets and timings
		// with the loaded object.
		DataLoadManager.AsyncLoadBackSp mBackFun = SkillActingBack;
		GData.dataLoadManager.AsyncLoadObjectSp(mObj, mObj.pAct, "ResDATA/SKILL/PIC/", mBackFun, false);
	}

	/// <summary>
	/// 觸發技能表演次函數
	/// </summary>
	/// <param name="res">載入的特效物件</param>
	/// <param name="obj">技能表演物件</param>
	public void SkillActingBack(GameObject res, System.Object obj) {
		// A failed load ends here; otherwise the effect runs in a coroutine.
		if (res == null) {
			return;
		}

		StartCoroutine(SkillActingRun((SkillActObj) obj, res));
	}

	/// <summary>
	/// 觸發技能表演執行
	/// </summary>
	/// <remarks>
	/// 施展演出的類型（特效上有標記）：
	/// 1. 技能發生的位置會在：ActUnit
	/// 2. 技能發生的位置會在：TargetUnit
	/// 3. 技能發生的位置會在：地區免疫感應
	/// 4. 技能發生的位置會在：全域
	/// 5. 技能發生的位置會在：ActUnit -> 目標 TargetUnit
	/// 6. 技能發生的位置會在：ActUnit -> 目標 ActUnit本身
	/// 7. 技能發生的位置會在：ActUnit -> 目標 ActUnit -> TargetUnit
	/// </remarks>
	/// <param name="aSkillObj">技能物件</param>
	/// <param name="res">載入的特效物件</param>
	/// <returns>是否有效</returns>
	public IEnumerator SkillActingRun(SkillActObj aSkillObj, GameObject res) {
		// Places, shows and removes one act effect. The actor's unit is required; the target's
		// unit is needed only for types 5 to 7. After fAtkDelay, cType decides where the effect is
		// parented, and after fAtkSec emission stops and the wrapper is destroyed 2 s later.
		GameObject mAddObj = null;
		GameObject mScaleObj = null;

		BattleTeam ActTeam = null;
		BattleUnit ActUnit = null;
		if (aSkillObj.ActHero != null && m_Teams.ContainsKey(aSkillObj.ActHero.m_cTeam)) {
			ActTeam = m_Teams[aSkillObj.ActHero.m_cTeam];
			if (ActTeam.m_Units.ContainsKey(aSkillObj.ActHero.TeamPos)) {
				ActUnit = ActTeam.m_Units[aSkillObj.ActHero.TeamPos];
			}
		}
		if (ActTeam == null || ActUnit == null) {
			Destroy(res);
			yield break;
		}
		
		BattleTeam TargetTeam = null;
		BattleUnit TargetUnit = null;
		if (aSkillObj.TargetHero != null && m_Teams.ContainsKey(aSkillObj.TargetHero.m_cTeam)) {
			TargetTeam = m_Teams[aSkillObj.TargetHero.m_cTeam];
			if (TargetTeam.m_Units.ContainsKey(aSkillObj.TargetHero.TeamPos)) {
				TargetUnit = TargetTeam.m_Units[aSkillObj.TargetHero.TeamPos];
			}
		}
		
		if (aSkillObj.fAtkDelay > 0) {
			yield return new WaitForSeconds(aSkillObj.fAtkDelay);
		}
		
		if (ActTeam == null || ActUnit == null) {
			Destroy(res);
			yield break;
		}
		
		//表演種類
		if (aSkillObj.cType == 1) {					//1: 技能發生的位置會在：ActUnit
			// Every type builds a wrapper, then a scale object, then the effect, so a mirror on
			// the middle object leaves the effect's own prefab transform untouched.
			mAddObj = new GameObject("SkillNormal");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			// The prefab's local transform is read before reparenting and written back afterwards,
			// so offsets authored in the prefab are kept relative to the scale object.
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			// Effects of a left-side actor are mirrored on X by a (-1, 1, 1) scale, unless the
			// path carried '*'.
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			// Type 1 sits at the actor unit's origin and moves with it.
			mAddObj.transform.parent = ActUnit.transform;
			mAddObj.transform.localPosition = Vector3.zero;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;
			
			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}

		} else if (aSkillObj.cType == 2) {			//2: 技能發生的位置會在：TargetUnit
			mAddObj = new GameObject("SkillNormal");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = ActUnit.transform;
			// Type 2 is also attached to the actor unit, lifted by the actor's nOffsetY.
			mAddObj.transform.localPosition = new Vector3(0, ActUnit.m_aHero.GroupData.nOffsetY, 0);
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else if (aSkillObj.cType == 3) {			//3: 技能發生的位置會在：地區免疫感應
			mAddObj = new GameObject("SkillArea");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = m_SkillObj.transform;
			// Type 3 sits at the acting team's centre. Adding the team and m_TeamObj positions and
			// subtracting m_SkillObj's turns a team-local point into m_SkillObj space; with
			// m_TeamObj and m_SkillObj at the origin and the team at L_TEAM_CENTER, this gives
			// (-180, 0, 0).
			mAddObj.transform.localPosition = ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else if (aSkillObj.cType == 4) {			//4: 技能發生的位置會在：全域
			mAddObj = new GameObject("SkillFullScreen");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = m_SkillObj.transform;
			// Type 4 is centred on m_TeamObj, covering the whole field.
			mAddObj.transform.localPosition = m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else if (aSkillObj.cType == 5) {			//5: 技能發生的位置會在：ActUnit -> 目標 TargetUnit
			// Projectile types need the target's unit; without it the loaded object is destroyed.
			if (TargetTeam == null || TargetUnit == null) {
				Destroy(res);
				yield break;
			}
			
			mAddObj = new GameObject("SkillNormalProject");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			// Source and target are converted into m_SkillObj space in the same way as type 3,
			// with each unit's own position added.
			Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			Vector3 vTarget = TargetUnit.transform.localPosition + TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			// The tween moves the wrapper from source to target over fAtkSec, the same time the
			// coroutine then waits.
			TweenPosition mTween = mAddObj.AddComponent<TweenPosition>();
			
			mAddObj.transform.parent = m_SkillObj.transform;
			mAddObj.transform.localPosition = vSource;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;
			
			mTween.from = mAddObj.transform.localPosition;
			mTween.to = vTarget;
			mTween.duration = aSkillObj.fAtkSec;
			mTween.Reset();
			mTween.Play(true);

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else if (aSkillObj.cType == 6) {			//6: 技能發生的位置會在：ActUnit -> 目標 ActUnit本身
			if (TargetTeam == null || TargetUnit == null) {
				Destroy(res);
				yield break;
			}
			
			mAddObj = new GameObject("SkillNormalProject");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			// Type 6 aims at the target unit lifted by that hero's nOffsetY.
			Vector3 vTarget = new Vector3(0, TargetUnit.m_aHero.GroupData.nOffsetY, 0) + TargetUnit.transform.localPosition + TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			TweenPosition mTween = mAddObj.AddComponent<TweenPosition>();
			
			mAddObj.transform.parent = m_SkillObj.transform;
			mAddObj.transform.localPosition = vSource;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;
			
			mTween.from = mAddObj.transform.localPosition;
			mTween.to = vTarget;
			mTween.duration = aSkillObj.fAtkSec;
			mTween.Reset();
			mTween.Play(true);

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else if (aSkillObj.cType == 7) {			//7: 技能發生的位置會在：ActUnit -> 目標 ActUnit -> TargetUnit
			if (TargetTeam == null || TargetUnit == null) {
				Destroy(res);
				yield break;
			}
			
			mAddObj = new GameObject("SkillNormalProject");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (ActTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			// Type 7 flies to the target team's centre rather than to a unit.
			Vector3 vTarget = TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			TweenPosition mTween = mAddObj.AddComponent<TweenPosition>();
			
			mAddObj.transform.parent = m_SkillObj.transform;
			mAddObj.transform.localPosition = vSource;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;
			
			mTween.from = mAddObj.transform.localPosition;
			mTween.to = vTarget;
			mTween.duration = aSkillObj.fAtkSec;
			mTween.Reset();
			mTween.Play(true);

			if (aSkillObj.fAtkSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fAtkSec);
			}
			
		} else {								//0: 技能發生的位置會在：無任何技能表演
			// Type 0 and unknown types show nothing and free the loaded object.
			Destroy(res);
			yield break;
		}

		//清除表演特效
		ParticleScaler.SetParticleEmit(res, false);
		// After emission stops, 2 s let live particles fade; destroying the wrapper also destroys
		// the effect parented under it.
		yield return new WaitForSeconds(2.0f);
		if (mAddObj != null) {
			Destroy(mAddObj);
			m_SkillObjs.Remove(mAddObj);
		}
	}
	
	/// <summary>
	/// Hit-effect counterpart of SkillActing, with the same rules for empty paths, the leading '*'
	/// and the settings check; hit effects carry only a target.
	/// </summary>
	public void SkillHitting(byte cHitType, string pHit, float fHitSec, float fDelay, CHero TargetHero) {
		if (string.IsNullOrEmpty(pHit)) {
			return;
		}

		if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1) == 0) {
			return;
		}

		SkillHitObj mObj = null;
		if (pHit[0] == '*') {
			mObj = new SkillHitObj(cHitType, pHit.Substring(1), true, fDelay, fHitSec, TargetHero);
		} else {
			mObj = new SkillHitObj(cHitType, pHit, false, fDelay, fHitSec, TargetHero);
		}

		DataLoadManager.AsyncLoadBackSp mBackFun = SkillHittingBack;
		GData.dataLoadManager.AsyncLoadObjectSp(mObj, mObj.pHit, "ResDATA/SKILL/PIC/", mBackFun, false);
	}

	/// <summary>
	/// Same as SkillActingBack, for hit effects.
	/// </summary>
	public void SkillHittingBack(GameObject res, System.Object obj) {
		if (res == null) {
			return;
		}
		
		StartCoroutine(SkillHittingRun((SkillHitObj) obj, res));
	}
	
	/// <summary>
	/// Places a hit effect on or around the target after fHitDelay and removes it 2 s after
	/// fHitSec. Mirroring follows the target team's side, not the actor's.
	/// </summary>
	public IEnumerator SkillHittingRun(SkillHitObj aSkillObj, GameObject res) {
		GameObject mAddObj = null;
		GameObject mScaleObj = null;
		
		BattleTeam TargetTeam = null;
		BattleUnit TargetUnit = null;
		if (aSkillObj.TargetHero != null && m_Teams.ContainsKey(aSkillObj.TargetHero.m_cTeam)) {
			TargetTeam = m_Teams[aSkillObj.TargetHero.m_cTeam];
			if (TargetTeam.m_Units.ContainsKey(aSkillObj.TargetHero.TeamPos)) {
				TargetUnit = TargetTeam.m_Units[aSkillObj.TargetHero.TeamPos];
			}
		}
		if (TargetTeam == null || TargetUnit == null) {
			Destroy(res);
			yield break;
		}

		if (aSkillObj.fHitDelay > 0) {
			yield return new WaitForSeconds(aSkillObj.fHitDelay);
		}

		if (TargetTeam == null || TargetUnit == null) {
			Destroy(res);
			yield break;
		}

		if (aSkillObj.cHitType == 1) {
			mAddObj = new GameObject("SkillNormalHit");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);

			if (TargetTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);

			mAddObj.transform.parent = TargetUnit.transform;
			// Type 1 sits 45 units below the target unit's origin.
			mAddObj.transform.localPosition = Vector3.zero + new Vector3(0, -45, 0);
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fHitSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fHitSec);
			}
		} else if (aSkillObj.cHitType == 2) {
			mAddObj = new GameObject("SkillNormalHit");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (TargetTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = TargetUnit.transform;
			// Type 2 is lifted by the target's nOffsetY.
			mAddObj.transform.localPosition = new Vector3(0, TargetUnit.m_aHero.GroupData.nOffsetY, 0);
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fHitSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fHitSec);
			}
		} else if (aSkillObj.cHitType == 3) {
			mAddObj = new GameObject("SkillArea");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			if (TargetTeam.bLeft && !aSkillObj.bNoReflect) {
				mScaleObj.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = m_SkillObj.transform;
			// Type 3 sits at the target team's centre, converted into m_SkillObj space.
			mAddObj.transform.localPosition = TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fHitSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fHitSec);
			}
		} else if (aSkillObj.cHitType == 4) {
			mAddObj = new GameObject("SkillFullScreen");
			m_SkillObjs.Add(mAddObj);
			
			mScaleObj = new GameObject("skillact-scale");
			mScaleObj.transform.parent = mAddObj.transform;
			mScaleObj.transform.localPosition = Vector3.zero;
			mScaleObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mScaleObj.transform.localScale = Vector3.one;
			
			Vector3 mSkvtP = res.transform.localPosition + new Vector3(0, 0, 0);
			Vector3 mSkvtR = res.transform.localRotation.eulerAngles;
			Vector3 mSkvtS = res.transform.localScale;
			
			ParticleScaler.AddParticleScaler(res);
			
			// Full-screen hit effects are not mirrored.
			res.transform.parent = mScaleObj.transform;
			res.transform.localPosition = mSkvtP;
			res.transform.localRotation = Quaternion.Euler(mSkvtR);
			res.transform.localScale = mSkvtS;
			NGUITools.SetActive(res, true);
			
			mAddObj.transform.parent = m_SkillObj.transform;
			mAddObj.transform.localPosition = m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
			mAddObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			mAddObj.transform.localScale = Vector3.one;

			if (aSkillObj.fHitSec > 0) {
				yield return new WaitForSeconds(aSkillObj.fHitSec);
			}
		} else {
			// Other hit types free the loaded object and show nothing.
			Destroy(res);
			yield break;
		}
		
		ParticleScaler.SetParticleEmit(res, false);
		yield return new WaitForSeconds(2.0f);
		if (mAddObj != null) {
			Destroy(mAddObj);
			m_SkillObjs.Remove(mAddObj);
		}
	}
	
	/// <summary>
	/// Plays pAtkSound once after the act timing: bCast (the move flag) adds 1.5 s, bMove (the cast
	/// flag) adds 0.5 s, and then the smallest act delay is waited. A missing skill, picture data
	/// or sound name ends it early.
	/// </summary>
	public IEnumerator SkillActSound(bool bCast, bool bMove, float fMinActDealy, CSkill ActSkill) {
		if (ActSkill == null) {
			yield break;
		}

		if (ActSkill.SkillPicData == null) {
			yield break;
		}

		if (string.IsNullOrEmpty(ActSkill.SkillPicData.pAtkSound)) {
			yield break;
		}

		// The 1.5 s wait is separate from fMinActDealy, so with both flags and a delay of 0.3 the
		// sound plays at 1.5 + 0.3 + 0.5 = 2.3 s.
		if (bCast) {
			yield return new WaitForSeconds(1.5f);
		}
		
		if (bMove) {
			fMinActDealy += 0.5f;
		}
		
		if (fMinActDealy > 0) {
			yield return new WaitForSeconds(fMinActDealy);
		}

		GData.soundManager.PlaySound(ActSkill.SkillPicData.pAtkSound, "ResDATA/SOUND", true);
	}
	
	/// <summary>
	/// Same as SkillActSound but for pHitSound, timed by the smallest hit delay.
	/// </summary>
	public IEnumerator SkillHitSound(bool bCast, bool bMove, float fMinHitDealy, CSkill ActSkill) {
		if (ActSkill == null) {
			yield break;
		}
		
		if (ActSkill.SkillPicData == null) {
			yield break;
		}
		
		if (string.IsNullOrEmpty(ActSkill.SkillPicData.pHitSound)) {
			yield break;
		}
		
		if (bCast) {
			yield return new WaitForSeconds(1.5f);
		}
		
		if (bMove) {
			fMinHitDealy += 0.5f;
		}
		
		if (fMinHitDealy > 0) {
			yield return new WaitForSeconds(fMinHitDealy);
		}
		
		GData.soundManager.PlaySound(ActSkill.SkillPicData.pHitSound, "ResDATA/SOUND", true);
	}
	
	/// <summary>
	/// Runs the actor to the first target, performs the skill there and jumps back. bCast is the
	/// move flag: it adds a 1.5 s lead-in and selects the cast pose over the attack pose. bActing
	/// is cleared on every exit path.
	/// </summary>
	public IEnumerator SkillMoving(CHero ActHero, CHero TargetHero, float fMaxSkillActSec, bool bCast) {
		if (bCast) {
			yield return new WaitForSeconds(1.5f);
		}
		
		BattleTeam ActTeam = null;
		BattleUnit ActUnit = null;
		if (ActHero != null && m_Teams.ContainsKey(ActHero.m_cTeam)) {
			ActTeam = m_Teams[ActHero.m_cTeam];
			if (ActTeam.m_Units.ContainsKey(ActHero.TeamPos)) {
				ActUnit = ActTeam.m_Units[ActHero.TeamPos];
			}
		}
		// Both units are needed to compute the run; without either, only the flag is released.
		if (ActTeam == null || ActUnit == null) {
			ActHero.bActing = false;
			yield break;
		}

		BattleTeam TargetTeam = null;
		BattleUnit TargetUnit = null;
		if (TargetHero != null && m_Teams.ContainsKey(TargetHero.m_cTeam)) {
			TargetTeam = m_Teams[TargetHero.m_cTeam];
			if (TargetTeam.m_Units.ContainsKey(TargetHero.TeamPos)) {
				TargetUnit = TargetTeam.m_Units[TargetHero.TeamPos];
			}
		}
		if (TargetTeam == null || TargetUnit == null) {
			ActHero.bActing = false;
			yield break;
		}

		ActUnit.SetRun();

		// Horizontal gap that keeps the two bodies apart. Example: a left actor with nOffsetX 40
		// and a right target with 30 give -40 - 30 = -70, so the actor stops 70 units short of the
		// target on its own side.
		int nOffsetX = 0;
		if (ActTeam.bLeft) {
			nOffsetX -= ActHero.GroupData.nOffsetX;
		} else {
			nOffsetX += ActHero.GroupData.nOffsetX;
		}
		if (TargetTeam.bLeft) {
			nOffsetX += TargetHero.GroupData.nOffsetX;
		} else {
			nOffsetX -= TargetHero.GroupData.nOffsetX;
		}
		
		//target position - actor position - ((actor width + target width / 2) * factor)
		ActUnit.m_TweenPos.delay = 0;
		ActUnit.m_TweenPos.duration = 0.5f;
		// The destination is expressed in the actor team's local space: the target unit's position
		// raised by the target's nOffsetY, shifted by the difference between the two team
		// positions, then offset by nOffsetX and lowered by the actor's nOffsetY.
		ActUnit.m_TweenPos.from = ActUnit.transform.localPosition;
		ActUnit.m_TweenPos.to = TargetUnit.transform.localPosition - new Vector3(0, -TargetHero.GroupData.nOffsetY, 0) + TargetTeam.transform.localPosition - ActTeam.transform.localPosition + new Vector3(nOffsetX, -ActHero.GroupData.nOffsetY, 0);
		ActUnit.m_TweenPos.method = UITweener.Method.EaseInOut;
		ActUnit.m_TweenPos.style = UITweener.Style.Once;
		ActUnit.m_TweenPos.Reset();
		ActUnit.m_TweenPos.enabled = true;
		ActUnit.m_TweenPos.Play(true);
		
		// Start position saved for the return run.
		Vector3 fromPos = ActUnit.m_TweenPos.from;

		yield return new WaitForSeconds(0.5f);
		
		// The cast pose lasts fMaxSkillActSec. The attack pose lasts 0.5 s, followed by the wait
		// pose for any remainder: 1.2 s gives 0.5 s attacking and 0.7 s waiting, while 0.4 s still
		// gives the full 0.5 s attack.
		if (bCast) {
			ActUnit.SetCast();
			yield return new WaitForSeconds(fMaxSkillActSec);
		} else {
			ActUnit.SetAtk();
			yield return new WaitForSeconds(0.5f);
			
			if (fMaxSkillActSec > 0.5f) {
				ActUnit.SetWait();
				yield return new WaitForSeconds(fMaxSkillActSec - 0.5f);
			}
		}

		// The unit may have been destroyed during the waits; in that case the return run is
		// skipped.
		if (ActUnit == null || ActUnit.transform == null) {
			ActHero.bActing = false;
			yield break;
		}

		ActUnit.SetRun();

		ActUnit.m_TweenPos.delay = 0;
		ActUnit.m_TweenPos.duration = 0.5f;
		ActUnit.m_TweenPos.from = ActUnit.transform.localPosition;
		// Runs back to the saved start over 0.5 s.
		ActUnit.m_TweenPos.to = fromPos;
		ActUnit.m_TweenPos.method = UITweener.Method.EaseInOut;
		ActUnit.m_TweenPos.style = UITweener.Style.Once;
		ActUnit.m_TweenPos.Reset();
		ActUnit.m_TweenPos.enabled = true;
		ActUnit.m_TweenPos.Play(true);
		
		Vector3 vModifyObjFrom = ActUnit.m_ModifyObj.transform.localPosition;
		// During the return the model child hops: height = sin(pi × t) × a peak drawn from
		// GetRandomInt(100, 150), with t going from 0 to 1 over 0.5 s; at t = 0.5 the hop is at
		// its peak.
		float fMaxHeight = Utility.GetRandomInt(100, 150);
		float fStartTime = Time.time;

		while (fStartTime + 0.5f > Time.time) {
			float t = (Time.time - fStartTime) / 0.5f;
			float fHeight = Mathf.Sin(t * 3.1415926f) * fMaxHeight;

			if (ActUnit == null) {
				ActHero.bActing = false;
				yield break;
			}

			if (ActUnit.m_ModifyObj == null) {
				ActUnit.SetWait();
				ActHero.bActing = false;
				yield break;
			}

			ActUnit.m_ModifyObj.transform.localPosition = vModifyObjFrom + new Vector3(0, fHeight, 0);

			yield return new WaitForFixedUpdate();
		}

		// The hop offset is removed before the final pose so the model lands at its stored local
		// position.
		ActUnit.m_ModifyObj.transform.localPosition = vModifyObjFrom;
		ActUnit.SetWait();
		
		// Resets the model to scale 0.8 facing its side, with negative X for the left team.
		if (ActTeam.bLeft) {
			ActUnit.m_ModifyObj.transform.localScale = new Vector3(-0.8f, 0.8f, 1);
		} else {
			ActUnit.m_ModifyObj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		}
		
		ActHero.bActing = false;
	}

	/// <summary>
	/// Carries one act effect's parameters through the async loader callback into SkillActingRun.
	/// </summary>
	public class SkillActObj {
		public byte cType;
		public string pAct;
		public bool bNoReflect;
		public bool bLeft;
		public float fAtkDelay;
		public float fAtkSec;
		public CHero ActHero;
		public CHero TargetHero;

		public SkillActObj(byte t_cType, string t_pAct, bool t_bNoReflect, float t_fAtkDelay, float t_fAtkSec, CHero t_ActHero, CHero t_TargetHero, bool t_bLeft) {
			cType = t_cType;
			pAct = t_pAct;
			bNoReflect = t_bNoReflect;
			bLeft = t_bLeft;
			fAtkDelay = t_fAtkDelay;
			fAtkSec = t_fAtkSec;
			ActHero = t_ActHero;
			TargetHero = t_TargetHero;
		}
	};

	/// <summary>
	/// Carries one hit effect's parameters through the async loader callback into SkillHittingRun.
	/// </summary>
	public class SkillHitObj {
		public byte cHitType;
		public string pHit;
		public bool bNoReflect;
		public float fHitDelay;
		public float fHitSec;
		public CHero TargetHero;

		public SkillHitObj(byte t_cHitType, string t_pHit, bool t_bNoReflect, float t_fHitDelay, float t_fHitSec, CHero t_TargetHero) {
			cHitType = t_cHitType;
			pHit = t_pHit;
			bNoReflect = t_bNoReflect;
			fHitDelay = t_fHitDelay;
			fHitSec = t_fHitSec;
			TargetHero = t_TargetHero;
		}
	};
}
