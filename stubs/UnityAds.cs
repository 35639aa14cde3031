// Stand-in for Unity Ads (UnityEngine.Advertisements), not its code: it shows nothing, counts what
// was shown per placement and answers Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static Dictionary<string, int> engineShown = new Dictionary<string, int>();
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        /// <summary>Ready once initialised.</summary>
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            engineShown[placementId] = engineShown.GetValueOrDefault(placementId) + 1;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
