/*
 * Builds one numbered entry in a hero's story list from the StoryObj prefab and reports clicks
 * through the m_ClickObj callback. The click is wired only when the hero's task progress has
 * reached checktask; otherwise the background is darkened and the entry ignores clicks.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class StoryObj : MonoBehaviour {

	public delegate void ClickObj(StoryObj storyObj);
	public ClickObj m_ClickObj=null;

	public UISprite m_ObjBg;
	public UILabel	m_TaskLabel;

	public _QUESTDATA_ m_QuestTask;

	public static StoryObj Create(Transform parent,Vector3 pos,ClickObj clickObj,int num,_QUESTDATA_ task,int checktask,DB_HERO_FEELING heroFeeling)
	{
		StoryObj _StoryObj=GData.dataLoadManager.LoadObject("StoryObj","ResGUI/HeroWnd/").GetComponent<StoryObj>();
		_StoryObj.transform.parent=parent;
		_StoryObj.transform.localPosition=pos;
		_StoryObj.m_QuestTask=task;
		_StoryObj.m_ClickObj=clickObj;
		_StoryObj.m_TaskLabel.text=string.Format(_STRINGDATA_.GetString(3854),num);
		_StoryObj.gameObject.name=num.ToString();

		if(checktask<=heroFeeling.uTaskProgres)
		{
			UIEventListener.Get(_StoryObj.m_ObjBg.gameObject).onClick=_StoryObj.ClickaObj;
		}
		else
		{
			// White lerped 70% toward black gives grey of about 0.3 per channel, with alpha left
			// at 1.
			_StoryObj.m_ObjBg.color=Color.Lerp(Color.white,Color.black,0.7f);
		}

		NGUITools.SetActive(_StoryObj.gameObject,true);

		return _StoryObj;
	}

	void ClickaObj(GameObject obj)
	{
		if(m_ClickObj!=null)
		{
			m_ClickObj(this);
		}

	}
}
