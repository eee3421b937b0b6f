/*
 * Writes a message to the Unity console only when Main.debugOn is true.
 */
using UnityEngine;

namespace Crosspromo
{ 
    public static class Debugger
    {
        public static void Log(string Out)
        {
            if (Main.debugOn == true)
                Debug.Log(Out);
        }
    }
}
