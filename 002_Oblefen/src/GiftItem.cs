/*
 * Loads the GiftItem prefab, parents it at the given local position, activates it and returns its
 * component.
 */
using TELRELIN;
using UnityEngine;

public class GiftItem : MonoBehaviour
{
    public UISprite m_Icon;

    public static GiftItem Create(Transform parent, Vector3 pos)
    {
        GiftItem t_GiftItem = GData.dataLoadManager.LoadObject("GiftItem", "ResGUI/MailWnd/").GetComponent<GiftItem>();
        t_GiftItem.transform.parent = parent;
        t_GiftItem.transform.localPosition = pos;
        NGUITools.SetActive(t_GiftItem.gameObject, true);
        return t_GiftItem;
    }
}
