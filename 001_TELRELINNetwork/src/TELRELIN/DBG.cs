namespace TELRELIN
{
    /// <summary>
    /// Battle debug trace: writes the line to the engine's log when asked to.
    /// </summary>
    public static class DBG
    {
        public static void Trace(string message, bool bLog)
        {
            if (bLog)
            {
                UnityEngine.Debug.Log(message);
            }
        }
    }
}
