using System.Collections;
using UnityEngine;

namespace Effect.Function
{
	/// <summary>
	/// Helpers for effect objects: the parent/child links that EffectAttributes keeps
	/// (m_ParentTransform, m_ChildTransforms) and a delayed fade of an object's widgets.
	/// </summary>
	public static class Script_Functions
	{
		/// <summary>
		/// Unlinks obj from the effect it is attached to, if any.
		/// </summary>
		public static void objRemoveParent(GameObject obj)
		{
			EffectAttributes attr = obj.GetComponent<EffectAttributes>();
			if (attr == null || attr.m_ParentTransform == null)
			{
				return;
			}
			EffectAttributes parentAttr = attr.m_ParentTransform.GetComponent<EffectAttributes>();
			if (parentAttr != null && parentAttr.m_ChildTransforms != null)
			{
				parentAttr.m_ChildTransforms.Remove(obj.transform);
			}
			attr.m_ParentTransform = null;
		}

		/// <summary>
		/// Unlinks child from the effect parent.
		/// </summary>
		public static void objRemoveChild(GameObject parent, GameObject child)
		{
			EffectAttributes parentAttr = parent.GetComponent<EffectAttributes>();
			if (parentAttr != null && parentAttr.m_ChildTransforms != null)
			{
				parentAttr.m_ChildTransforms.Remove(child.transform);
			}
			EffectAttributes childAttr = child.GetComponent<EffectAttributes>();
			if (childAttr != null && childAttr.m_ParentTransform == parent.transform)
			{
				childAttr.m_ParentTransform = null;
			}
		}

		/// <summary>
		/// Unlinks every child still attached to the effect parent.
		/// </summary>
		public static void objRemoveChilds(GameObject parent)
		{
			EffectAttributes parentAttr = parent.GetComponent<EffectAttributes>();
			if (parentAttr == null || parentAttr.m_ChildTransforms == null)
			{
				return;
			}
			foreach (Transform child in parentAttr.m_ChildTransforms)
			{
				if (child == null)
				{
					continue;
				}
				EffectAttributes childAttr = child.GetComponent<EffectAttributes>();
				if (childAttr != null && childAttr.m_ParentTransform == parent.transform)
				{
					childAttr.m_ParentTransform = null;
				}
			}
			parentAttr.m_ChildTransforms.Clear();
		}

		/// <summary>
		/// After fDelay seconds, scales the colour of every widget under obj by nColor/255 and fades
		/// its alpha from nAlpha/255 to 0 over fDuration seconds, run as a coroutine of owner.
		/// With bDestroy the object is destroyed once faded.
		/// </summary>
		public static void objSetMixerFadeOut(MonoBehaviour owner, GameObject obj, int nAlpha, int nColor, float fDelay, float fDuration, bool bDestroy)
		{
			owner.StartCoroutine(MixerFadeOut(obj, nAlpha / 255f, nColor / 255f, fDelay, fDuration, bDestroy));
		}

		private static IEnumerator MixerFadeOut(GameObject obj, float fAlpha, float fColor, float fDelay, float fDuration, bool bDestroy)
		{
			if (fDelay > 0f)
			{
				yield return new WaitForSeconds(fDelay);
			}
			if (obj == null)
			{
				yield break;
			}
			UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>(true);
			Color[] colors = new Color[widgets.Length];
			for (int i = 0; i < widgets.Length; ++i)
			{
				colors[i] = widgets[i].color * fColor;
			}
			float fStartTime = Time.time;
			while (obj != null)
			{
				float t = (fDuration > 0f) ? Mathf.Clamp01((Time.time - fStartTime) / fDuration) : 1f;
				for (int i = 0; i < widgets.Length; ++i)
				{
					if (widgets[i] != null)
					{
						widgets[i].color = new Color(colors[i].r, colors[i].g, colors[i].b, fAlpha * (1f - t));
					}
				}
				if (t >= 1f)
				{
					break;
				}
				yield return null;
			}
			if (bDestroy && obj != null)
			{
				Object.Destroy(obj);
			}
		}
	}
}
