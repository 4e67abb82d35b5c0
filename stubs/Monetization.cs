// Stand-in for Unity's ad service: an ad is loaded once the service is initialized, unless the
// host says none is; a shown ad ends, on the next frame, as the host says the viewer ended it.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class PlacementContent
    {
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(Action<ShowResult> callback)
        {
            Engine.Report("ad shown");
            ShowResult result = Monetization.result;
            Engine.nextFrame.Add(() => callback(result));
        }
    }

    public static class Monetization
    {
        // Set by the host: whether an ad is loaded, and how the viewer ends it.
        public static bool adLoaded = true;
        public static ShowResult result = ShowResult.Finished;
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && adLoaded;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return IsReady(placementId) ? new ShowAdPlacementContent() : null;
        }

        internal static void Reset()
        {
            initialized = false;
            adLoaded = true;
            result = ShowResult.Finished;
        }
    }
}
