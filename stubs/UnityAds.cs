// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). There is no ad network: once initialized,
// every placement is ready, a shown ad is printed, and a shown ad with options reports Result to its
// resultCallback at once.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// What a shown ad reports: Finished unless a test sets Skipped or Failed.
        /// </summary>
        public static ShowResult Result = ShowResult.Finished;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId)
        {
            Initialize(gameId, false);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads initialized with game ID " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Show("the default placement", null);
        }

        /// <summary>
        /// An SDK that is not initialized shows nothing.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (!isInitialized)
            {
                return;
            }
            Debug.Log("Unity Ads shows " + placementId);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(Result);
            }
        }
    }
}
