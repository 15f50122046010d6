/*
 * Sprite-frame and emotion data each come as a serializable class and a plain struct, and the
 * paired constructors and Copy methods move the same fields between the two forms. Script records
 * nest: SCRIPT_DATA holds a SCRIPT value, SCRIPT holds a ScriptInfo reference, and ScriptInfo
 * points back to a SCRIPT_DATA. AttributeData only groups targeting, rotation and movement values.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using OBLEFEN.Defines;

namespace Effect.Data
{
	[Serializable]
	public class MaterialSpriteFrame
	{
		public string m_pFrameName = string.Empty;
		public Rect m_uvs;
		public float m_fDislayTime;
		public int m_nMaterialListID;
		
		public MaterialSpriteFrame() {}
		
		public MaterialSpriteFrame(MaterialSpriteFrame msf ) 
		{
			Copy(msf);
		}
		public MaterialSpriteFrame(ML_SPRITE_FRAME msf)
		{
			Copy(msf);
		}
		
		/// <summary>
		/// Rect is a struct, so the UV rectangle is copied by value while the frame name string is
		/// shared; a null msf throws when its first field is read.
		/// </summary>
		public void Copy(MaterialSpriteFrame msf)
		{
			m_uvs = msf.m_uvs;
			m_pFrameName = msf.m_pFrameName;
			m_fDislayTime = msf.m_fDislayTime;
			m_nMaterialListID = msf.m_nMaterialListID;
		}
		
		public void Copy(ML_SPRITE_FRAME msf)
		{
			m_uvs = msf.uvs;
			m_pFrameName = msf.frameName;
			m_fDislayTime = msf.dislayTime;
			m_nMaterialListID = msf.materialListID;
		}
	}

	[Serializable]
	public struct ML_SPRITE_FRAME
	{
		public Rect uvs;
		public float dislayTime;	
		public int materialListID;
		public string frameName;
		
		/// <summary>
		/// The float argument is ignored; it only gives the struct a constructor that sets every
		/// field to zero or an empty name.
		/// </summary>
		public ML_SPRITE_FRAME(float dummy)
		{
			uvs = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
			dislayTime = 0.0f;
			materialListID = 0;
			frameName = String.Empty;
		}
		
		/// <summary>
		/// Because this is a struct, the copied values land only in the instance this is called on,
		/// not in copies made earlier.
		/// </summary>
		public void Copy(MaterialSpriteFrame msf)
		{
			uvs = msf.m_uvs;
			dislayTime = msf.m_fDislayTime;
			materialListID = msf.m_nMaterialListID;
			frameName = msf.m_pFrameName;
		}
	}
	
	// 표정 data
	public class EmotionData 
	{
		public string m_pName = String.Empty;
		public Vector2 m_offet = new Vector2(0.0f, 0.0f );
		public Vector2 m_size = new Vector2(0.0f, 0.0f );
		
		public EmotionData() {}
		
		public EmotionData( EmotionData emotionInfo) 
		{
			Copy(emotionInfo);
		}
		
		public EmotionData(EMOTION_DATA emotionInfo)
		{
			Copy(emotionInfo);
		}
		
		public void Copy(EmotionData emotionInfoClass)
		{
			m_offet = emotionInfoClass.m_offet;
			m_size = emotionInfoClass.m_size;
			m_pName = emotionInfoClass.m_pName;
		}
		
		/// <summary>
		/// EMOTION_DATA.displayTime has no matching field here, so it is not carried over.
		/// </summary>
		public void Copy(EMOTION_DATA emotionInfoStruct)
		{
			m_offet = emotionInfoStruct.offet;
			m_size = emotionInfoStruct.size;
			m_pName = emotionInfoStruct.name;
		}
	}
	
	public struct EMOTION_DATA
	{
		public string name;
		public Vector2 offet;
		public Vector2 size;
		public float displayTime;
		
		/// <summary>
		/// As in ML_SPRITE_FRAME, the parameter just picks this zeroing constructor.
		/// </summary>
		public EMOTION_DATA(float dummy)
		{
			name = String.Empty;
			offet = new Vector2(0.0f, 0.0f);
			size = new Vector2(0.0f, 0.0f);
			displayTime = 0.0f;
		}
	}
	 
	public class ScriptInfo
	{
		public SCRIPT_TYPE m_CurrentShow;
		public SCRIPT_DATA m_ScriptData;
		public GameObject m_GameObject;
		public string m_pScriptName;
		public uint m_uGroupID;
		public Vector3 m_hitPosition;
		public float m_fAnimSpeedRate;
		public ScriptInfo() { }
	}
	
	public class AttributeData
	{
		public GameObject m_Target;
		public float m_fCollideRange;
		public Transform m_WatchAt;
		
		public float m_fSelfAngle;
		public float m_fSelfRotationSpeed;
		public float m_fTargetAngle;
		public float m_fTargetRotationSpeed;
		
		public float m_fMoveSpeed;
		
		public Vector3 m_WatchAtPosition = Vector3.zero;
		public Vector3 m_SelfAxis = Vector3.one;
		public Vector3 m_TargetAxis = Vector3.up;
		
		public Vector3 m_MoveStart = Vector3.zero;
		public Vector3 m_MoveDirect = Vector3.zero;
		public Vector3 m_MovePosition = Vector3.zero;
		public Vector3 m_PositionOffset = Vector3.zero;
		
		
		public Vector3 m_MoveAcc = Vector3.zero;
		
		public AttributeData() { }
	}
	
	public struct SCRIPT
	{
		public ScriptInfo ScriptContainer;		// 정보
		public uint uSortedID;					// 실행 순서 ID	
		
		/// <summary>
		/// Only this constructor allocates a ScriptInfo; the default SCRIPT value leaves
		/// ScriptContainer null.
		/// </summary>
		public SCRIPT(float fvalue)
		{
			ScriptContainer = new ScriptInfo();
			uSortedID = 0;
		}
	}
	
	public class SCRIPT_DATA
	{
		public SCRIPT Script;	// 정보
		public uint uOwner;		// 스크립트 셋을 가지고 있는 객체 ID
		
		/// <summary>
		/// new SCRIPT() runs the implicit parameterless constructor, so Script.ScriptContainer
		/// stays null until assigned.
		/// </summary>
		public SCRIPT_DATA() 
		{
			Script = new SCRIPT();
			uOwner = 0;
		}
	}
} // namespace Effect.Data
