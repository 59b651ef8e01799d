// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): no ad network is reached. Once
// initialized an ad is ready; a shown ad prints one line and finishes on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static bool debugMode;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string zone)
        {
            return initialized;
        }

        public static void Show(string zone, ShowOptions options)
        {
            Debug.Log("Ad: video");
            Engine.Later(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
