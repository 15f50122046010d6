/*
 * Holds two label references and a server number; Start and Update do nothing.
 */
using TELRELIN;
using TELRELIN.GameData;
using UnityEngine;

public class OptionServer : MonoBehaviour 
{
    public UILabel m_Static;
    public UILabel m_State;
    public uint m_ServerNO = 0;
	void Start () 
    {
	}

	void Update () 
    {
	}
}
