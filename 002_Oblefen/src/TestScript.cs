/*
 * Test helpers that log value counts, the byte sizes of primitives and strings, and packed
 * protocol sizes to the Unity console. Start only runs the protocol size check on a map login
 * message with an empty self-data object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using C = TELRELIN.Network.Protocols.GameClient.GameServer;

public class TestScript : MonoBehaviour
{
	void Start ()
    {
        ShowProtocolSize(new C.M2C_MapLogin() { SelfData = new C.M2C_SelfData() }); 
	}
	
	void Update ()
    {
	}

    /// <summary>
    /// Counts 1000 draws of GetRandomInt(1, 3) per value and logs each count, showing which values
    /// these bounds can produce.
    /// </summary>
    void TestRandomBound()
    {
        Dictionary<int, int> test = new Dictionary<int, int>();
        int temp = 0;
        for (int i = 0; i < 1000; i++)
        {
            temp = Utility.GetRandomInt(1, 3);
            if (test.ContainsKey(temp))
            {
                test[temp]++;
            }
            else
            {
                test.Add(temp, 1);
            }
        }

        foreach (var item in test)
        {
            Debug.Log("key:" + item.Key + " count:" + item.Value);
        }
    }

    void TestRandomMod()
    {
        Dictionary<int, int> test = new Dictionary<int, int>();
        int temp = 0;
        for (int i = 0; i < 1000; i++)
        {
            // C# % keeps the sign of the left side, so any negative draw would be counted under -1
            // or -2.
            temp = Utility.GetRandomInt() % 3;
            if (test.ContainsKey(temp))
            {
                test[temp]++;
            }
            else
            {
                test.Add(temp, 1);
            }
        }

        foreach (var item in test)
        {
            Debug.Log("key:" + item.Key + " count:" + item.Value);
        }
    }

    public static void ShowProtocolSize(ProtocolBase protocol)
    {
        // Pack must run first so that Data holds the serialized bytes whose length is logged.
        protocol.Pack();
        Debug.Log(protocol.ID.ToString() + ":" + protocol.Data.Length);
    }

    void ShowSize()
    {
        bool bt = false;
        byte b = 0;
        short st = 0;
        int it = 0;
        long lt = 0;
        float ft = 0;
        double dt = 0;
        string t_string0 = string.Empty;
        string t_string1 = "1";
        string t_string2 = "22";

        Debug.Log("bool:" + BitConverter.GetBytes(bt).Length);
        // BitConverter has no byte overload, so the byte is widened to short and 2 is logged. The
        // other lines log 1, 2, 4, 8, 4 and 8.
        Debug.Log("byte:" + BitConverter.GetBytes((short)b).Length);
        Debug.Log("short:" + BitConverter.GetBytes(st).Length);
        Debug.Log("int:" + BitConverter.GetBytes(it).Length);
        Debug.Log("long:" + BitConverter.GetBytes(lt).Length);
        Debug.Log("float:" + BitConverter.GetBytes(ft).Length);
        Debug.Log("double:" + BitConverter.GetBytes(dt).Length);
        // UTF-8 uses one byte per ASCII character, so the three strings log 0, 1 and 2.
        Debug.Log("t_string0:" + Encoding.UTF8.GetBytes(t_string0).Length);
        Debug.Log("t_string1:" + Encoding.UTF8.GetBytes(t_string1).Length);
        Debug.Log("t_string2:" + Encoding.UTF8.GetBytes(t_string2).Length);
    }
}
