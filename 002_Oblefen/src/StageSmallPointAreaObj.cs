/*
 * Draws a dotted path. Create places an empty holder under a parent, and SetData replaces its dots
 * with StageSmallPointObj instances spaced about 35 units apart along the step from startPos to
 * endPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSmallPointAreaObj : MonoBehaviour {
	
	public List<StageSmallPointObj> m_PointList = new List<StageSmallPointObj>();
	private const float m_Distance = 35.0f;
	
	public static StageSmallPointAreaObj Create(Transform t_Parent)
	{
		StageSmallPointAreaObj t_Wnd = GData.dataLoadManager.LoadObject("StageSmallPointAreaObj", "ResGUI/MapWnd/").GetComponent<StageSmallPointAreaObj>();
		t_Wnd.transform.parent 			= t_Parent;
		t_Wnd.transform.localPosition	= Vector3.zero;
		t_Wnd.gameObject.SetActive(true);
		
		return t_Wnd;
	}
	
	public void SetData(Vector3 startPos, Vector3 endPos, bool openFlag = false)
	{
		// 	删除原来的	
		if(m_PointList.Count > 0)
		{
			foreach(StageSmallPointObj obj in m_PointList)
			{
				Object.DestroyObject(obj.gameObject);
			}
			m_PointList.Clear();
		}
		
		float moveX = endPos.x - startPos.x;
		float moveY = endPos.y - startPos.y;
		
		// Example: a 140-unit distance gives count 4, steps of 35, and dots at 35, 70 and 105, so
		// neither end gets a dot. A count of 0 or 1 makes no dots.
		int count = Mathf.RoundToInt(Vector3.Distance(startPos, endPos)/m_Distance);
		
		float oneX = moveX / count;
		float oneY = moveY / count;
		
		for(int i = 1; i <= count -1; ++i)
		{
			StageSmallPointObj obj = StageSmallPointObj.Create(transform);
			// Dots are offsets from this holder's own origin, using only the x and y of each step.
			obj.transform.localPosition = new Vector3(oneX * i, oneY * i, 0);
			obj.gameObject.SetActive(true);
			m_PointList.Add(obj);
		}
		
		// Dots are built even when the holder is hidden, so activating it later shows them.
		gameObject.SetActive(openFlag);
	}
}
