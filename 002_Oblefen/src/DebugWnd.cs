/*
 * Keeps a rolling log of up to 30 messages, shared by all instances, and draws them on screen.
 */
using System.Collections.Generic;

using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class DebugWnd : MonoBehaviour
{
    public bool BattleUnitAttrib = false;

    #region log info

    static Queue<string> g_logQueue = new Queue<string>();

    public static void ShowLog(string log)
    {
        // At 30 entries the oldest is dropped before the new one is added, and each message also
        // goes to the Unity console.
        if (g_logQueue.Count >= 30)
        {
            g_logQueue.Dequeue();
        }

        g_logQueue.Enqueue(log);

        Debug.Log(log);
    }

    public void OnGUI()
    {
        GUI.backgroundColor = new Color(0, 0, 0, 0.9f);
        GUI.color = new Color(1.0f, 1.0f, 1.0f);

        int i = 0;
        foreach (string log in g_logQueue)
        {
            // Draws oldest first, one 720 by 24 row per message from the top.
            GUI.TextArea(new Rect(0, i++ * 24, 720, 24), log);
        }
    }
    #endregion
}
