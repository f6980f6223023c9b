// Stand-in for Unity's Android Java bridge: the game's activity answered from this machine; no ads, never a paid purchase.
using System;
using System.Globalization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";
        private static AndroidJavaObject s_Activity;

        private readonly string m_ClassName;

        /// <summary>
        /// The class name is kept but the args are ignored and no Java object exists, unlike Unity,
        /// which constructs the Java object through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        private bool IsActivity { get { return ReferenceEquals(this, s_Activity); } }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_ClassName == PlayerClass && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                if (s_Activity == null) s_Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                return (FieldType)(object)s_Activity;
            }
            Log(m_ClassName + "." + fieldName + " (static field, not known here)");
            return default(FieldType);
        }

        public void Call(string methodName, params object[] args)
        {
            Log(Describe(methodName, args));
            // The activity fetches the server time and calls back BillingManager.HasUpdateSeverTime; the clock
            // here is this machine's, ready at once.
            if (IsActivity && methodName == "ResetServeTime")
            {
                GameObject billing = Runtime.Find("BillingManager");
                if ((object)billing != null)
                    Runtime.SendMessage(billing, "HasUpdateSeverTime", NowMillis().ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Only the listed activity methods answer; any other call is logged and returns default,
        /// where Unity would invoke the Java method.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object answer = null;
            if (IsActivity)
            {
                switch (methodName)
                {
                    case "GetServeTime": answer = NowMillis(); break;                                    // ms since 1970 (Java time)
                    case "internalGetLeftTime": answer = Time.realtimeSinceStartup * 1000f; break;      // ms the app has run
                    case "isFakeLoadingShowing":
                    case "internalIsFullScreenSmallShowing":
                    case "internalIsFulScreenSmallReady":
                    case "IsUnityAdsReady": answer = false; break;
                }
            }
            if (answer == null)
            {
                Log(Describe(methodName, args) + " (not known here)");
                return default(ReturnType);
            }
            return (ReturnType)Convert.ChangeType(answer, typeof(ReturnType), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }

        private static long NowMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        private string Describe(string methodName, object[] args)
        {
            string[] parts = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < parts.Length; i++) parts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
            return m_ClassName + "." + methodName + "(" + string.Join(", ", parts) + ")";
        }

        private static void Log(string line)
        {
            if (Runtime.Log != null) Runtime.Log.WriteLine("[Java] " + line);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
