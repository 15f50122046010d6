using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The equipment part of EquipWnd_Ver2: shows the bonus of the hero's weapon (cEquipType 1) or
/// armor (2). A slot with no bonus shows string 4576, which the window reads to hide its
/// extract button.
/// </summary>
public class EquipWndObj_Ver2 : MonoBehaviour
{
	public enum StatusType : byte
	{
		ATTACK,
		DEFENCE,
		HEALTH,
		CRITICAL
	}

	public UILabel m_EquipComment;

	[HideInInspector]
	public DB_HERO_DATA m_HeroDBData;

	[HideInInspector]
	public byte cEquipType = 1;

	public void UpdateData()
	{
		if (m_HeroDBData == null)
		{
			return;
		}
		DB_EQUIP_BUFF_DATA buff = (cEquipType == 2) ? m_HeroDBData.pABuff : m_HeroDBData.pWBuff;
		if (buff == null || buff.cBufftype == 0)
		{
			m_EquipComment.text = _STRINGDATA_.GetString(4576);
			return;
		}

		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		_BUFFDATA_ buffData = new _BUFFDATA_();
		buffData.cBuffType = buff.cBufftype;
		if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(buffData.cBuffType))
		{
			buffData.fBuffAdd = buff.fScale;
		}
		else
		{
			buffData.fBuffScale = buff.fScale;
		}
		buffData.nBuffDur = buff.nDuring;

		string target = string.Empty;
		switch (buff.cItemType)
		{
			case 2:
				buffData.cDebuff = 0;
				target = _STRINGDATA_.GetString(4411);
				break;
			case 1:
				buffData.cDebuff = 1;
				target = _STRINGDATA_.GetString(4413);
				break;
		}
		m_EquipComment.text = TransData.GetSkill_BuffTip(buffData, buff.fProb, target, protoHero.nATK, protoHero.nDEF, protoHero.nHPMax, string.Empty);
	}
}
