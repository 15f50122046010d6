/*
 * Loads one dot prefab and parents it; the caller positions and activates it.
 */
using UnityEngine;

public class StageSmallPointObj : MonoBehaviour {

	public static StageSmallPointObj Create(Transform t_Parent)
	{
		StageSmallPointObj t_Wnd = GData.dataLoadManager.LoadObject("StageSmallPointObj", "ResGUI/MapWnd/").GetComponent<StageSmallPointObj>();
		t_Wnd.transform.parent 			= t_Parent;
		return t_Wnd;
	}
}
