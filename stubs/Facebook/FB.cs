// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB). No network: Init succeeds at once,
// and the host reports the app hidden or shown through ReportAppShown.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static HideUnityDelegate hideUnity;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            hideUnity = onHideUnity;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("Facebook: app activated");

        /// <summary>The host's report that the app went to the background (false) or came back (true).</summary>
        public static void ReportAppShown(bool shown) => hideUnity?.Invoke(shown);
    }
}
