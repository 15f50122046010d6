/*
 * Fills a skill tooltip panel for a hero, either from one of the hero's four skill slots or from a
 * weapon or armor buff. SetSkillDesc writes the title, then stacks the visible rows downward. Each
 * placed row moves the shared cursor m_MaxPosY to its own bottom edge, and the next row is
 * positioned from it, so rows must be laid out in order. Slot skills get a scope icon from
 * SetSkillScopePic and buff icons chosen by whether the skill targets its own side. Equipment
 * buffs are first converted by ToPartBuffData into buff data that the tooltip text and icon
 * helpers accept. Rows whose text is empty are hidden.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class SkillDesc : MonoBehaviour {

	/// <summary>
	/// The first four values select the hero's uAFSkill, uARSkill, uPFSkill and uPRSkill slots. The
	/// last two select the pWBuff and pABuff equipment buffs, or the weapon and armor buff data of
	/// a CHero.
	/// </summary>
	public enum SKILLTYPE : byte
	{
		ACTIVE_FRONT=0,
		ACTIVE_BACK,
		PASSIVE_FRONT,
		PASSIVE_BACK,
		WEAPON_SKILL,		//武器技能
		ARMOR_SKILL,		//铠甲技能
	}

	/// <summary>
	/// Each row GameObject holds the matching UILabel declared below it. A row whose text comes
	/// back empty is hidden rather than moved.
	/// </summary>
	public GameObject m_SkillName;
	public GameObject m_SkillDamage;
	public GameObject m_SkillBuff1;
	public GameObject m_SkillBuff2;
	public UILabel m_Title;
	public UILabel m_SkillNameL;
	public UILabel m_SkillDamageL;
	public UILabel m_SkillBuff1L;
	public UILabel m_SkillBuff2L;
	public UISprite m_SkillEffectScope;
	public UISprite m_SkillEffect1;
	public UISprite m_SkillEffect2;

	/// <summary>
	/// Running layout cursor in the panel's local space. After each placed row it holds that row's
	/// bottom y, and the next row is placed at or below it, so after SetSkillDesc it is the lowest
	/// y reached.
	/// </summary>
	[HideInInspector]
	public float	m_MaxPosY=0;

	/// <summary>
	/// Vertical gap, in local units, left above each buff row.
	/// </summary>
	float middle=5;


	/// <summary>
	/// Entry point for a hero's slot skill or equipment buff, with the front active slot as the
	/// default. Branches that lay out rows recompute m_MaxPosY from the title first, so the cursor
	/// left by a previous call does not carry over.
	/// </summary>
	public void SetSkillDesc(DB_HERO_DATA heroDBData,ProtoHero pHero,SKILLTYPE skillType = SKILLTYPE.ACTIVE_FRONT)
	{
		CSkill skillData=null;
		// Only the weapon and armor cases replace this value; in the slot cases it stays the fresh
		// instance and is not read.
		DB_EQUIP_BUFF_DATA equipBuffData=new DB_EQUIP_BUFF_DATA();
		uint equipSkillID=0;

		switch(skillType)
		{
			case SKILLTYPE.ACTIVE_FRONT:
				// The title comes from a localized string, and formatting it with an empty
				// argument fills any {0} placeholder with nothing.
				m_Title.text=string.Format(_STRINGDATA_.GetString(4572),string.Empty);
				skillData=new CSkill(pHero.XmlData.uAFSkill);
				equipSkillID=pHero.XmlData.uAFSkill;
				break;
			case SKILLTYPE.ACTIVE_BACK:
				m_Title.text=string.Format(_STRINGDATA_.GetString(4573),string.Empty);
				skillData=new CSkill(pHero.XmlData.uARSkill);
				equipSkillID=pHero.XmlData.uARSkill;
				break;
			case SKILLTYPE.PASSIVE_FRONT:
				m_Title.text=string.Format(_STRINGDATA_.GetString(4574),string.Empty);
				skillData=new CSkill(pHero.XmlData.uPFSkill);
				equipSkillID=pHero.XmlData.uPFSkill;
				break;
			case SKILLTYPE.PASSIVE_BACK:
				m_Title.text=string.Format(_STRINGDATA_.GetString(4575),string.Empty);
				skillData=new CSkill(pHero.XmlData.uPRSkill);
				equipSkillID=pHero.XmlData.uPRSkill;
				break;
			case SKILLTYPE.WEAPON_SKILL:
				m_Title.text=_STRINGDATA_.GetString(1241)+_STRINGDATA_.GetString(1145);
				// A buff type of 0 is treated as no buff. The resulting null sends the code below
				// to the branch that shows string 4576 alone.
				equipBuffData=heroDBData.pWBuff.cBufftype==0?null:heroDBData.pWBuff;
				break;
			case SKILLTYPE.ARMOR_SKILL:
				m_Title.text=_STRINGDATA_.GetString(1274)+_STRINGDATA_.GetString(1145);
				equipBuffData=heroDBData.pABuff.cBufftype==0?null:heroDBData.pABuff;
				break;
		}

		// Slot skills only; the switch built skillData for exactly these four types.
		if(skillType!=SKILLTYPE.WEAPON_SKILL&&skillType!=SKILLTYPE.ARMOR_SKILL)
		{
			// An empty slot blanks the title and returns at once. The other rows and m_MaxPosY
			// stay as a previous call left them.
			if(equipSkillID==0)
			{
				m_Title.text=string.Empty;
				return;
			}

			string skill1=string.Empty;
			string skill2=string.Empty;
			string skill3=string.Empty;
			
			SetSkillScopePic(skillData);
			
			// All three tooltip texts are built up front: the damage line and two buff lines,
			// which differ only in the last flag passed to GetSkillTip_Buff. Any text that comes
			// back empty has its row hidden below.
			skill1=TransData.GetSkillTip_Damage(skillData,pHero.nATK,pHero.nDEF,pHero.nHPMax,GData.GetCountryString());
			skill2=TransData.GetSkillTip_Buff(skillData,pHero.nATK,pHero.nDEF,pHero.nHPMax,GData.GetCountryString(),false);
			skill3=TransData.GetSkillTip_Buff(skillData,pHero.nATK,pHero.nDEF,pHero.nHPMax,GData.GetCountryString(),true);
			
			// Bottom edge of the title is its y minus its rendered height, relativeSize.y times
			// localScale.y. For example, title y 100 with relativeSize.y 1 and scale 24 gives 76,
			// so the skill name goes to 66 and, at the same size, its bottom becomes 42.
			m_MaxPosY=m_Title.transform.localPosition.y-m_Title.relativeSize.y*m_Title.transform.localScale.y;
			
			m_SkillNameL.text=skillData.SkillData.pName;
			
			m_SkillName.transform.localPosition=new Vector3(m_SkillName.transform.localPosition.x,m_MaxPosY-10,m_SkillName.transform.localPosition.z);
			m_MaxPosY=m_SkillName.transform.localPosition.y-m_SkillNameL.relativeSize.y*m_SkillNameL.transform.localScale.y;
			
			if(skill1!=string.Empty)
			{
				m_SkillDamage.SetActive(true);
				m_SkillDamageL.text=skill1;
				// The damage row sits directly on the cursor with no gap; the buff rows below
				// subtract middle.
				m_SkillDamage.transform.localPosition=new Vector3(m_SkillDamage.transform.localPosition.x,m_MaxPosY,m_SkillDamage.transform.localPosition.z);
				
				////////////////////////////////
				/// Label Height is too small
				////////////////////////////////
				float descHeight=m_SkillDamageL.relativeSize.y<3?72:(int)m_SkillDamageL.relativeSize.y*m_SkillDamageL.transform.localScale.y;
				
				// descHeight has a floor: when the label reports under 3 units of relative height,
				// 72 is used; otherwise relativeSize.y is truncated to an int before scaling. So
				// 2.4 gives 72, while 3.7 at scale 20 gives 3 × 20 = 60.
				m_MaxPosY=m_SkillDamage.transform.localPosition.y-descHeight;
			}
			else
			{
				m_SkillDamage.SetActive(false);
			}
			
			
			if(skill2!=string.Empty)
			{
				m_SkillBuff1.SetActive(true);
				m_SkillBuff1L.text=skill2;
				m_SkillBuff1.transform.localPosition=new Vector3(m_SkillBuff1.transform.localPosition.x,m_MaxPosY-middle,m_SkillBuff1.transform.localPosition.z);
				
				////////////////////////////////
				/// Label Height is too small
				////////////////////////////////
				float descHeight=m_SkillBuff1L.relativeSize.y<3?72:(int)m_SkillBuff1L.relativeSize.y*m_SkillBuff1L.transform.localScale.y;
				
				m_MaxPosY=m_SkillBuff1.transform.localPosition.y-descHeight;
				
				// MYSELF and the four MY_ targets pick icons from SetMyBuffPic, and any other
				// target uses the enemy icon set. In both cases the buff is looked up by the
				// skill's uBuff1 ID.
				if(skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MYSELF||
					skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_ONE||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_ALL||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_SWEEP||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_THROUGH)
				{
					SetMyBuffPic(skillData.SkillData.uBuff1,m_SkillEffect1);			
				}
				else
				{
					SetEnemyBuffPic(skillData.SkillData.uBuff1,m_SkillEffect1);
				}
				
			}
			else
			{
				m_SkillBuff1.SetActive(false);
			}
			
			// The second buff row mirrors the first, using uBuff2 and m_SkillEffect2 and stacking
			// below the first row when both are shown.
			if(skill3!=string.Empty)
			{
				m_SkillBuff2.SetActive(true);
				m_SkillBuff2L.text=skill3;
				
				m_SkillBuff2.transform.localPosition=new Vector3(m_SkillBuff2.transform.localPosition.x,m_MaxPosY-middle,m_SkillBuff2.transform.localPosition.z);
				
				////////////////////////////////
				/// Label Height is too small
				////////////////////////////////
				float descHeight=m_SkillBuff2L.relativeSize.y<3?72:(int)m_SkillBuff2L.relativeSize.y*m_SkillBuff2L.transform.localScale.y;
				
				m_MaxPosY=m_SkillBuff2.transform.localPosition.y-descHeight;
				
				if(skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MYSELF||
					skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_ONE||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_ALL||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_SWEEP||
						skillData.SkillData.cTarget==(byte)_SKILLDATA_.Target.MY_THROUGH)
				{
					SetMyBuffPic(skillData.SkillData.uBuff2,m_SkillEffect2);			
				}	
				else
				{
					SetEnemyBuffPic(skillData.SkillData.uBuff2,m_SkillEffect2);
				}
				
			}
			else
			{
				m_SkillBuff2.SetActive(false);
			}

		}
		else
		{
			// Equipment buffs. ToPartBuffData returns null with an empty target for a null record,
			// so it can run before the null check below.
			string target=string.Empty;
			_BUFFDATA_ partBuffData=ToPartBuffData(equipBuffData,out target);

			m_MaxPosY=m_Title.transform.localPosition.y-m_Title.relativeSize.y*m_Title.transform.localScale.y;

			// With no buff, only the skill-name row remains. It shows string 4576, placed 15 below
			// the title, and every other row is hidden.
			if(equipBuffData==null)
			{				
				m_SkillNameL.text=_STRINGDATA_.GetString(4576);

				m_SkillName.transform.localPosition=new Vector3(m_SkillName.transform.localPosition.x,m_MaxPosY-15,m_SkillName.transform.localPosition.z);
				m_MaxPosY=m_SkillName.transform.localPosition.y-m_SkillNameL.relativeSize.y*m_SkillNameL.transform.localScale.y;

				m_SkillDamage.SetActive(false);
				m_SkillBuff1.SetActive(false);
				m_SkillBuff2.SetActive(false);
			}
			else
			{
				m_SkillBuff1.SetActive(true);
				// The probability comes from the equipment record and the target string from
				// ToPartBuffData. The hero's ATK, DEF and max HP feed the text.
				m_SkillBuff1L.text=TransData.GetSkill_BuffTip(partBuffData,equipBuffData.fProb,target,pHero.nATK,pHero.nDEF,pHero.nHPMax,string.Empty);
				m_SkillBuff1.transform.localPosition=new Vector3(m_SkillBuff1.transform.localPosition.x,m_MaxPosY-middle,m_SkillBuff1.transform.localPosition.z);
				
				////////////////////////////////
				/// Label Height is too small
				////////////////////////////////
				float descHeight=m_SkillBuff1L.relativeSize.y<3?72:(int)m_SkillBuff1L.relativeSize.y*m_SkillBuff1L.transform.localScale.y;
				
				m_MaxPosY=m_SkillBuff1.transform.localPosition.y-descHeight;
							
				// Armor buffs use the own-side icon set and weapon buffs the enemy-side set,
				// whatever debuff flag ToPartBuffData assigned.
				if(skillType==SKILLTYPE.ARMOR_SKILL)
				{
					SetMyBuffPic(partBuffData,m_SkillEffect1);
				}
				else
				{
					SetEnemyBuffPic(partBuffData,m_SkillEffect1);
				}
				
				
				// For an equipment buff only the first buff row stays visible.
				m_SkillName.SetActive(false);
				m_SkillDamage.SetActive(false);
				m_SkillBuff2.SetActive(false);
			}
		}


	}

	/// <summary>
	/// Overload for a CHero that handles only weapon and armor types. Any other type returns before
	/// the panel is touched.
	/// </summary>
	public void SetSkillDesc(CHero cHero,SKILLTYPE skillType)
	{
		CSkill skillData=null;
		DB_EQUIP_BUFF_DATA equipBuffData=new DB_EQUIP_BUFF_DATA();

		switch(skillType)
		{
			case SKILLTYPE.WEAPON_SKILL:
				m_Title.text=_STRINGDATA_.GetString(1241)+_STRINGDATA_.GetString(1145);
				equipBuffData=cHero.m_WeaponBuffData==null?null:cHero.m_WeaponBuffData;
				break;
			case SKILLTYPE.ARMOR_SKILL:
				m_Title.text=_STRINGDATA_.GetString(1274)+_STRINGDATA_.GetString(1145);
				equipBuffData=cHero.m_ArmorBuffData==null?null:cHero.m_ArmorBuffData;
				break;
			default:
				return;
		}

		// After the switch only weapon or armor reach this point. The layout matches the equipment
		// branch of the other overload, reading the CHero's buff data and stats.
		if(skillType==SKILLTYPE.WEAPON_SKILL||skillType==SKILLTYPE.ARMOR_SKILL)
		{
			string target=string.Empty;
			_BUFFDATA_ partBuffData=ToPartBuffData(equipBuffData,out target);
			
			m_MaxPosY=m_Title.transform.localPosition.y-m_Title.relativeSize.y*m_Title.transform.localScale.y;
			
			// A null buff on the CHero shows string 4576 alone, placed 15 below the title.
			if(equipBuffData==null)
			{				
				m_SkillNameL.text=_STRINGDATA_.GetString(4576);

				m_SkillName.transform.localPosition=new Vector3(m_SkillName.transform.localPosition.x,m_MaxPosY-15,m_SkillName.transform.localPosition.z);
				m_MaxPosY=m_SkillName.transform.localPosition.y-m_SkillNameL.relativeSize.y*m_SkillNameL.transform.localScale.y;

				m_SkillDamage.SetActive(false);
				m_SkillBuff1.SetActive(false);
				m_SkillBuff2.SetActive(false);
			}
			else
			{
				m_SkillBuff1.SetActive(true);
				m_SkillBuff1L.text=TransData.GetSkill_BuffTip(partBuffData,equipBuffData.fProb,target,cHero.nATK,cHero.nDEF,cHero.nHPMax,string.Empty);
									
				m_SkillBuff1.transform.localPosition=new Vector3(m_SkillBuff1.transform.localPosition.x,m_MaxPosY-middle,m_SkillBuff1.transform.localPosition.z);
				
				////////////////////////////////
				/// Label Height is too small
				////////////////////////////////
				float descHeight=m_SkillBuff1L.relativeSize.y<3?72:(int)m_SkillBuff1L.relativeSize.y*m_SkillBuff1L.transform.localScale.y;
				
				m_MaxPosY=m_SkillBuff1.transform.localPosition.y-descHeight;
			
				if(skillType==SKILLTYPE.ARMOR_SKILL)
				{
					SetMyBuffPic(partBuffData,m_SkillEffect1);
				}
				else
				{
					SetEnemyBuffPic(partBuffData,m_SkillEffect1);
				}
				
				
				m_SkillName.SetActive(false);
				m_SkillDamage.SetActive(false);
				m_SkillBuff2.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Picks the scope icon from the skill's action type and target, always from atlas ui_common01.
	/// Damage skills show attack icons for enemy targets and buff icons for own-side targets. A
	/// target with no case hides the sprite.
	/// </summary>
	void SetSkillScopePic(CSkill skillData)
	{
		switch((_SKILLDATA_.ActType)skillData.SkillData.cActType)
		{
			case _SKILLDATA_.ActType.DMG:

				switch((_SKILLDATA_.Target)skillData.SkillData.cTarget)
				{
					case _SKILLDATA_.Target.ENEMY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("one_atk","ui_common01",true);	//對單攻擊
						break;
					case _SKILLDATA_.Target.ENEMY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_atk","ui_common01",true);  //對全攻擊
						break;
					case _SKILLDATA_.Target.ENEMY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_atk","ui_common01",true);	//橫掃攻擊
						break;
					case _SKILLDATA_.Target.ENEMY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_atk","ui_common01",true);	//貫穿攻擊
						break;
						//2015.07.01
					case _SKILLDATA_.Target.MYSELF:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("my_buff","ui_common01",true);	//自身增益
						break;
					case _SKILLDATA_.Target.MY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("one_buff","ui_common01",true);	//對單增益
						break;
					case _SKILLDATA_.Target.MY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_buff","ui_common01",true);	//對全增益
						break;
					case _SKILLDATA_.Target.MY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_buff","ui_common01",true);	//橫掃增益
						break;
					case _SKILLDATA_.Target.MY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_buff","ui_common01",true);	//貫穿增益
						break;
					default:
						m_SkillEffectScope.gameObject.SetActive(false);
						break;
				}
				
				break;
			// Recovery skills show heal icons for own-side targets and the enemy-buff icons for
			// enemy targets.
			case _SKILLDATA_.ActType.RECOVERY:

				switch((_SKILLDATA_.Target)skillData.SkillData.cTarget)
				{
					case _SKILLDATA_.Target.MYSELF:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("my_heal","ui_common01",true);		//自身恢復
						break;
					case _SKILLDATA_.Target.MY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("one_heal","ui_common01",true);	//對單恢復
						break;
					case _SKILLDATA_.Target.MY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_heal","ui_common01",true);	//對全恢復
						break;
					case _SKILLDATA_.Target.MY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_heal","ui_common01",true);	//橫掃恢復
						break;
					case _SKILLDATA_.Target.MY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_heal","ui_common01",true);	//貫穿恢復
						break;
					case _SKILLDATA_.Target.ENEMY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_enemy_buff","ui_common01",true);
						break;
					default:
						m_SkillEffectScope.gameObject.SetActive(false);
						break;
				}
				
				break;
			// Any other action type shows buff icons for own-side targets and enemy-buff icons for
			// enemy targets.
			default:

				switch((_SKILLDATA_.Target)skillData.SkillData.cTarget)
				{
					case _SKILLDATA_.Target.MYSELF:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("my_buff","ui_common01",true);			//自身增益//2015.07.01
						break;
					case _SKILLDATA_.Target.MY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("one_buff","ui_common01",true);			//對單增益
						break;
					case _SKILLDATA_.Target.MY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_buff","ui_common01",true);			//對全增益
						break;
					case _SKILLDATA_.Target.MY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_buff","ui_common01",true);		//橫掃增益
						break;
					case _SKILLDATA_.Target.MY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_buff","ui_common01",true);			//貫穿增益
						break;
					case _SKILLDATA_.Target.ENEMY_ONE:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_ALL:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("all_enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_SWEEP:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("sweep_enemy_buff","ui_common01",true);
						break;
					case _SKILLDATA_.Target.ENEMY_THROUGH:
						m_SkillEffectScope.LoadAndSetIconExbyAtlas("through_enemy_buff","ui_common01",true);
						break;
					default:
						m_SkillEffectScope.gameObject.SetActive(false);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Looks the buff up by ID in the buff table. An unknown ID leaves the sprite exactly as it
	/// was, neither hidden nor changed.
	/// </summary>
	void SetMyBuffPic(uint BuffID,UISprite BuffPic)
	{
		_BUFFDATA_ BuffData=_GAMEDATA_<uint,_BUFFDATA_>.GetData(BuffID);
		if(BuffData!=null)
		{
			SetMyBuffPic(BuffData,BuffPic);
		}
	}
	/// <summary>
	/// Activates the sprite, then chooses an icon from atlas ui23 by buff type. A null buff changes
	/// nothing, and a type with no case hides the sprite.
	/// </summary>
	void SetMyBuffPic(_BUFFDATA_ BuffData,UISprite BuffPic)
	{
		if(BuffData!=null)
		{
			BuffPic.gameObject.SetActive(true);
			switch(BuffData.cBuffType)
			{
				case (byte)_BUFFDATA_.BuffType.HP_RECOVERY:
					BuffPic.LoadAndSetIconExbyAtlas("HP_Recovery","ui23",true);		//HP持續回復
					break;
				case (byte)_BUFFDATA_.BuffType.SP_RECOVERY:
					BuffPic.LoadAndSetIconExbyAtlas("My_SpRecovery","ui23",true);		//SP持續回復
					break;
				case (byte)_BUFFDATA_.BuffType.ATK_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("My_HpBuff","ui23",true);		//HPBUFF
					break;
				case (byte)_BUFFDATA_.BuffType.DEF_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("MY_DefBuff","ui23",true);		//攻擊防禦BUFF
					break;
				case (byte)_BUFFDATA_.BuffType.DOWN:
					BuffPic.LoadAndSetIconExbyAtlas("My_DeBuff","ui23",true);		//降低屬性
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_DIZZY:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Dizzy","ui23",true);	//抵抗眩暈
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_STONE:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Stone","ui23",true);	//抵抗石化
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_SILENT:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Silent","ui23",true);	//抵抗沉默
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_SLEEP:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Sleep","ui23",true);	//抵抗睡眠
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_DAMAGE:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Demage","ui23",true);	//抵抗法術
					break;
				case (byte)_BUFFDATA_.BuffType.HIT_ME:
					BuffPic.LoadAndSetIconExbyAtlas("My_HitMe","ui23",true);		//吸引攻擊
					break;
				case (byte)_BUFFDATA_.BuffType.CRIT_PROB_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("My_CritProb","ui23",true);		//提昇爆擊機率
					break;
				case (byte)_BUFFDATA_.BuffType.RESIST_POISON:
					BuffPic.LoadAndSetIconExbyAtlas("Resist_Poison","ui23",true);	//抵抗毒
					break;
				case (byte)_BUFFDATA_.BuffType.DAMAGE_TURN_HP:
					BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP","ui23",true);	//再生
					break;
				case (byte)_BUFFDATA_.BuffType.ESCAPE:
					BuffPic.LoadAndSetIconExbyAtlas("My_Escape","ui23",true);		//逃跑
					break;
				case (byte)_BUFFDATA_.BuffType.DAMAGE_OFFSET:
					BuffPic.LoadAndSetIconExbyAtlas("Damage_Offset","ui23",true);	//抵銷
					break;
				case (byte)_BUFFDATA_.BuffType.NEGATIVE_RESIST:
					BuffPic.LoadAndSetIconExbyAtlas("Negative_Resist","ui23",true);	//削弱敵方抵抗
					break;
				case (byte)_BUFFDATA_.BuffType.STATE_SYNC:
					BuffPic.LoadAndSetIconExbyAtlas("State_Sync","ui23",true);		//同步
					break;
				case (byte)_BUFFDATA_.BuffType.DIZZY:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy","ui23",true);	//眩暈
					break;
				case (byte)_BUFFDATA_.BuffType.STONE:
					BuffPic.LoadAndSetIconExbyAtlas("Stone","ui23",true);			//石化
					break;
				case (byte)_BUFFDATA_.BuffType.SILENT:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent","ui23",true);	//沉默
					break;
				case (byte)_BUFFDATA_.BuffType.SLEEP:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep","ui23",true);	//睡眠
					break;
				default:
					BuffPic.gameObject.SetActive(false);
					break;
			}
		}	
	}

	/// <summary>
	/// Same ID lookup as SetMyBuffPic(uint), feeding the enemy icon set; an unknown ID again leaves
	/// the sprite untouched.
	/// </summary>
	void SetEnemyBuffPic(uint BuffID,UISprite BuffPic)
	{
		_BUFFDATA_ BuffData=_GAMEDATA_<uint,_BUFFDATA_>.GetData(BuffID);
		if(BuffData!=null)
		{
			SetEnemyBuffPic(BuffData,BuffPic);
		}
	}
	/// <summary>
	/// The enemy-side variant has cases for fewer buff types than SetMyBuffPic, so types such as
	/// the resist ones hide the sprite here. The same type can also map differently: HP_RECOVERY
	/// shows Enemy_Poison here but HP_Recovery on the own side.
	/// </summary>
	void SetEnemyBuffPic(_BUFFDATA_ BuffData,UISprite BuffPic)
	{
		if(BuffData!=null)
		{
			BuffPic.gameObject.SetActive(true);
			switch(BuffData.cBuffType)
			{
				case (byte)_BUFFDATA_.BuffType.HP_RECOVERY:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Poison","ui23",true);
					break;
				case (byte)_BUFFDATA_.BuffType.SP_RECOVERY:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_SpRecovery","ui23",true);		//SP持續回復
					break;
				case (byte)_BUFFDATA_.BuffType.ATK_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_AtkBuff","ui23",true);		//HPBUFF
					break;
				case (byte)_BUFFDATA_.BuffType.DEF_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_DefBuff","ui23",true);		//攻擊防禦BUFF
					break;
				case (byte)_BUFFDATA_.BuffType.DIZZY:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy","ui23",true);	//眩暈
					break;
				case (byte)_BUFFDATA_.BuffType.STONE:
					BuffPic.LoadAndSetIconExbyAtlas("Stone","ui23",true);			//石化
					break;
				case (byte)_BUFFDATA_.BuffType.SILENT:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent","ui23",true);	//沉默
					break;
				case (byte)_BUFFDATA_.BuffType.SLEEP:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep","ui23",true);	//睡眠
					break;
				case (byte)_BUFFDATA_.BuffType.CRIT_PROB_ADD:
					BuffPic.LoadAndSetIconExbyAtlas("Enemy_CritProb","ui23",true);		//降低爆擊機率
					break;
				case (byte)_BUFFDATA_.BuffType.DAMAGE_TURN_HP:
					BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP","ui23",true);	//再生
					break;
				case (byte)_BUFFDATA_.BuffType.ESCAPE:
					BuffPic.LoadAndSetIconExbyAtlas("Escape_Down","ui23",true);		//降低逃跑率
					break;
				case (byte)_BUFFDATA_.BuffType.HIT_ME:
					BuffPic.LoadAndSetIconExbyAtlas("Hit_Me_E","ui23",true);		//吸引攻擊
					break;
				default:
					BuffPic.gameObject.SetActive(false);
					break;
			}
		}	
	}

	/// <summary>
	/// Converts an equipment buff record into a _BUFFDATA_ for the tooltip text and icon helpers.
	/// It also returns through target a localized string chosen by the record's item type.
	/// </summary>
	public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data,out string target)
	{
		// target is assigned before the null check because an out parameter must be set on every
		// return path.
		target=string.Empty;

		if(data==null)
			return null;

		_BUFFDATA_ buffData=new _BUFFDATA_ ();
		
		buffData.cBuffType = data.cBufftype;
		
		// The record's single scale value goes to fBuffAdd when ScaleMustNoDecimal is true for the
		// buff type, and to fBuffScale otherwise; the other field keeps its default.
		if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(buffData.cBuffType)) {
			buffData.fBuffAdd = data.fScale;
		} else {
			buffData.fBuffScale = data.fScale;
		}
		buffData.nBuffDur = data.nDuring;
		
		// Item type 2 clears cDebuff and uses string 4411, and type 1 sets cDebuff to 1 with
		// string 4413. Any other item type leaves cDebuff at its default and target empty.
		switch (data.cItemType) 
		{
			case 2:
				buffData.cDebuff = 0;
				target=_STRINGDATA_.GetString(4411);
				break;
			case 1:
				buffData.cDebuff = 1;
				target=_STRINGDATA_.GetString(4413);
				break;
		}

		return buffData;
	}
}
