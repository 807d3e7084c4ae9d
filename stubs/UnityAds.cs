// Stand-in for Unity Ads (UnityEngine.Advertisements): no network; the placement is ready once the SDK
// is initialised with a game id. Showing logs a line naming Unity Ads, the placement and the game id;
// the result (Finished) arrives on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static string gameId = "";

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(gameId) && !string.IsNullOrEmpty(placementId);

        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            Console.WriteLine("Unity Ads: " + placementId + " " + (ready ? "shown" : "not ready") + " (game " + gameId + ")");
            Engine.NextFrame(() => showOptions?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed));
        }
    }
}
