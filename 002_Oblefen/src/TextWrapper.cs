/*
 * Holds one wrapped line and its target position; Clone adds another component on the same object
 * that shares the label.
 */
using UnityEngine;
using TELRELIN;

public class TextWrapper : MonoBehaviour
{
    public UILabel m_Text;
    public string m_Line;
    public Vector3 m_LocalPosition;

    public TextWrapper Clone()
    {
        var cNew = gameObject.AddComponent<TextWrapper>();
        cNew.m_Text = this.m_Text;
        return cNew;
    }
}
