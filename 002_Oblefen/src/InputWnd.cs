/*
 * Text-entry dialogs loaded from prefabs. Each Create variant loads a layout (one field, two
 * fields, or the age-check form), then parents, positions and activates it and calls Init with
 * labels, starting text and callbacks. On OK, a layout with at most one field sends its text to
 * the single-string callback, and a two-field layout sends an array to the array callback. Cancel
 * sends the first field's text, and the black backdrop just closes. Every path then destroys the
 * dialog immediately.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using TELRELIN.GameData;

public class InputWnd : MonoBehaviour 
{
	public delegate void OnCallBack(string pString);
	public delegate void OnCallBack_MultiVers(string[] pString);
	
	public UILabel m_Title;
	public UILabel m_Text;
	public UIInput m_Input;
	public UIInput m_Input2;
	public GameObject m_OK;
	public GameObject m_Cancel;
	
	public OnCallBack OnOkBack = null;
	public OnCallBack OnCancelBack = null;
	public OnCallBack_MultiVers OnOkBack_MultiVers = null;
	
	public GameObject m_Black;
	
	void Start()
	{
		GData.soundManager.PlayTipConfirm();
		UIEventListener.Get(m_OK).onClick += OnOK;
		UIEventListener.Get(m_Cancel).onClick += OnCancel;
		UIEventListener.Get(m_Black).onClick += Destroy;
	}
	
	public static InputWnd Create(Transform parentTrans, Vector3 localPos, string pTitle, string pText, string pInput, OnCallBack tOnOKBack, OnCallBack tOnCancelBack = null, int nMaxChar = -1)
	{
	
		InputWnd pInputWnd = (GData.dataLoadManager.LoadObject("InputWnd", "ResGUI/CommonWnd/")).GetComponent<InputWnd>();
		
		pInputWnd.transform.parent = parentTrans;
		pInputWnd.transform.localPosition = localPos;
		
		NGUITools.SetActive(pInputWnd.gameObject, true);
		
		pInputWnd.Init(pTitle, pText, pInput, null, tOnOKBack, null, tOnCancelBack, nMaxChar);
		
		return pInputWnd;
	}
	
	//	两项输入
	public static InputWnd Create_2lines(Transform parentTrans, Vector3 localPos, string pTitle, string pText, string pInput1, string pInput2, OnCallBack_MultiVers tOnOKBack, OnCallBack tOnCancelBack = null, int nMaxChar = -1)
	{
	
		InputWnd pInputWnd = (GData.dataLoadManager.LoadObject("InputWnd_2lines", "ResGUI/CommonWnd/")).GetComponent<InputWnd>();
		
		pInputWnd.transform.parent = parentTrans;
		pInputWnd.transform.localPosition = localPos;
		
		NGUITools.SetActive(pInputWnd.gameObject, true);
		
		pInputWnd.Init(pTitle, pText, pInput1, pInput2, null, tOnOKBack, tOnCancelBack, nMaxChar);
		
		return pInputWnd;
	}
	
	//	防沉迷验证
	public static InputWnd Create_AgeCheck(Transform parentTrans, Vector3 localPos, OnCallBack_MultiVers tOnOKBack, OnCallBack tOnCancelBack, int nMaxChar = -1)
	{
	
		InputWnd pInputWnd = (GData.dataLoadManager.LoadObject("AgeCheckWnd", "ResGUI/CommonWnd/")).GetComponent<InputWnd>();
		
		pInputWnd.transform.parent = parentTrans;
		pInputWnd.transform.localPosition = localPos;
		
		NGUITools.SetActive(pInputWnd.gameObject, true);
		
		// Empty strings clear both fields and their default text, and leave the title and body
		// blank.
		pInputWnd.Init(string.Empty, string.Empty, string.Empty, string.Empty, null, tOnOKBack, tOnCancelBack, nMaxChar);
		
		return pInputWnd;
	}
	
	//	改名
	public static InputWnd Create_Rename(Transform parentTrans, Vector3 localPos, string pTitle, string pText, string pInput, OnCallBack tOnOKBack, OnCallBack tOnCancelBack, int nMaxChar = -1)
	{
		InputWnd pInputWnd = (GData.dataLoadManager.LoadObject("InputWnd", "ResGUI/CommonWnd/")).GetComponent<InputWnd>();
		
		pInputWnd.transform.parent = parentTrans;
		pInputWnd.transform.localPosition = localPos;
		
		NGUITools.SetActive(pInputWnd.gameObject, true);
		
		// bTip true keeps the prefab's default text and names InputNameTooLong as the field's tip
		// function.
		pInputWnd.Init(pTitle, pText, pInput, null, tOnOKBack, null, tOnCancelBack, nMaxChar, true);
		
		return pInputWnd;
	}
	
	public void Init(string pTitle, string pText, string pInput1, string pInput2, OnCallBack tOnOKBack, OnCallBack_MultiVers tOnOkBack_MultiVers, OnCallBack tOnCancelBack, int nMaxChar = -1, bool bTip = false)
	{
		m_Title.text = pTitle;
		m_Text.text = pText;
		
		// A null starting string leaves that field as the prefab set it; the single-field Create
		// passes null for the second field.
		if (m_Input != null && pInput1 != null)
		{
			if (!bTip)
				m_Input.defaultText = pInput1;
			
			m_Input.text = pInput1;
		}
		
		if (m_Input2 != null && pInput2 != null)
		{
			if (!bTip)
				m_Input2.defaultText = pInput2;
			
			m_Input2.text = pInput2;
			m_Input2.tipfunctionName = bTip ? "InputNameTooLong" : string.Empty;
		}
		
		OnOkBack = tOnOKBack;
		OnCancelBack = tOnCancelBack;
		OnOkBack_MultiVers = tOnOkBack_MultiVers;
		// Negative limits become 0, so the default -1 gives maxChars 0.
		m_Input.maxChars = nMaxChar >= 0 ? nMaxChar : 0;
		m_Input.tipfunctionName = bTip ? "InputNameTooLong" : string.Empty;
	}
	
	void OnOK(GameObject obj)
	{
		List<string> vInputList = new List<string>();
		
		if (m_Input != null)	vInputList.Add(m_Input.text);
		if (m_Input2 != null)	vInputList.Add(m_Input2.text);
		
		GData.soundManager.PlayClickNext();
		
		// The count follows which fields the prefab has. One field goes to OnOkBack, and no fields
		// send an empty string. Two fields go to OnOkBack_MultiVers as a two-element array. Only
		// the callback matching the count is invoked, so a two-field layout given only OnOkBack
		// reports nothing.
		if (vInputList.Count <= 1)
		{
			if (OnOkBack != null)
				OnOkBack(vInputList.Count == 1 ? vInputList[0] : string.Empty);
		}
		else
		{
			if (OnOkBack_MultiVers != null)
				OnOkBack_MultiVers(vInputList.ToArray());
		}
		
		Destroy(null);
	}
	
	void OnCancel(GameObject obj)
	{
		GData.soundManager.PlayClickCancel();
		
		// Only the first field's text is reported, even on two-field layouts.
		if (OnCancelBack != null)
			OnCancelBack(m_Input.text);
		
		Destroy(null);
	}
	
	public void Destroy(GameObject obj)
	{
		// Destruction is immediate, so the callbacks invoked just before this call run while the
		// dialog still exists.
		GameObject.DestroyImmediate(this.gameObject);
	}
	
	/// <summary>
	/// Invoked by name through the tipfunctionName set in Init; shows an alert with string-table
	/// entry 55 over the main panel.
	/// </summary>
	void InputNameTooLong()
	{
		AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(55), null);
	}
}
