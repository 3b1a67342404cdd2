/*
 * Logging helper that hands a message on to Unity's Debug.Log.
 */
using UnityEngine;

namespace Evvezo.Utils
{
    public static class Development
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
