/*
 * Singleton base for windows. The first instance, whether awakened in a scene or loaded from a
 * prefab by Create, is kept in m_Self and reused until destroyed.
 */
using UnityEngine;

//Descrip 	通用UI窗口类
//Date		2010/03/30

//Descrip 	为简化Wnd的加载操作（创建、打开、关闭）而改动了些许代码
//Date		2012/05/10

public class GeneralWnd<V> : MonoBehaviour where V : UnityEngine.Component, new()
{
	/// <summary>
	/// Static per closed generic type, so each window class keeps its own instance.
	/// </summary>
	public static V m_Self = null;
	
	virtual protected void Awake()
	{
		if (m_Self == null)
		{
			m_Self = GetComponent<V>();
		}
	}
	
	public static V Create(string pPrefabName, string pPath, bool bAddComponent = false)
	{
		if (m_Self == null)
		{
			if (!bAddComponent)
				m_Self = (GData.dataLoadManager.LoadObject(pPrefabName, pPath)).GetComponent<V>();
			else
				m_Self = (GData.dataLoadManager.LoadObject(pPrefabName, pPath)).AddComponent<V>();
		}
		return m_Self;
	}
	
	public static void DestroyWnd()
	{
		if (m_Self != null) GameObject.DestroyImmediate(m_Self.gameObject);
	}
}
