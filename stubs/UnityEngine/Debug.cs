// Stand-in for UnityEngine.Debug: writes to StandIn.Runtime.Log.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        /// <summary>
        /// Ignores context, which Unity uses to link the message to an object.
        /// </summary>
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        static void Write(string prefix, object message)
        {
            Runtime.Log?.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
