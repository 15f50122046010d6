/*
 * Creates the system settings window from a prefab, picking the "_CH" prefab when the country is
 * CH and the government-announce switch flag is set, parents and positions it, and records it in
 * the static m_Self. The window is returned hidden; ObjShow(true) shows it.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class SystemSettingWnd : MonoBehaviour
{
	/// <summary>
	/// Holds the window from the latest Create; each call replaces it.
	/// </summary>
	public static SystemSettingWnd m_Self;

	public static SystemSettingWnd Create(Transform Parent, Vector3 Pos)
	{
		SystemSettingWnd component;
		if (GData.CheckCountry_CH() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_CHINA_GOVERNMENT_ANNOUNCE))
		{
			component = GData.dataLoadManager.LoadObject("SystemSettingWnd_CH", "ResGUI/SystemSettingWnd/").GetComponent<SystemSettingWnd>();
		}
		else
		{
			component = GData.dataLoadManager.LoadObject("SystemSettingWnd", "ResGUI/SystemSettingWnd/").GetComponent<SystemSettingWnd>();
		}
		component.transform.parent = Parent;
		component.transform.localPosition = Pos;
		SystemSettingWnd.m_Self = component;
		component.gameObject.SetActive(true);
		// Leaves the new window inactive until ObjShow(true) is called.
		component.ObjShow(false);
		return component;
	}

	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
}
