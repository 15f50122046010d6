/*
 * Holds the standing-picture sprite of a card prefab, which CharmChara reads.
 */
using UnityEngine;

public class CharmCharaObj : MonoBehaviour
{
    public UISprite m_HeroStand;
}
