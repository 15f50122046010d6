/*
 * Sends notices, warnings and errors to the Unity console through Debug.Log with a severity
 * prefix, so all three log at the same level.
 */
using UnityEngine;
namespace TELRELIN.Debug.Loggers
{
    public class LogTargetUnity : ILogTarget
    {
        public void Notice(string message)
        {
            UnityEngine.Debug.Log("Notice: " + message);
        }

        public void Warning(string message)
        {
            UnityEngine.Debug.Log("Warning: " + message);
        }

        public void Error(string message)
        {
            UnityEngine.Debug.Log("Error: " + message);
        }
    }
}
