/*
 * Holds the sprites, last-day marker and item id for one daily-gift slot.
 */
using UnityEngine;

public class DailyGiftItem : MonoBehaviour
{
    public UISprite m_ItemPic;
    public UISprite m_ItemFrame;
    public GameObject m_LastDay;
    public uint m_ItemXID;
}
