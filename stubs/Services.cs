// Stand-ins for the services the game calls and that can't be had here: Unity Ads (a video plays
// at once and finishes, unless a test sets another result or has no video ready), Umeng
// analytics (prints each event), and empty namespaces for imports that nothing uses (DOTween,
// ProCamera2D, Game Center).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        /// <summary>What the next videos answer; only a test changes it.</summary>
        public static ShowResult NextResult = ShowResult.Finished;
        /// <summary>Whether a video is loaded and can be shown; only a test changes it.</summary>
        public static bool Ready = true;
        public static bool IsReady(string placementId) => Ready;
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] " + placementId + ": " + NextResult);
            options?.resultCallback?.Invoke(NextResult);
        }
    }
}

namespace Umeng
{
    public static class GA
    {
        public enum PaySource { Source10 = 10 }
        public static void StartLevel(string level) => Console.WriteLine("[umeng] start " + level);
        public static void FinishLevel(string level) => Console.WriteLine("[umeng] finish " + level);
        public static void FailLevel(string level) => Console.WriteLine("[umeng] fail " + level);
        public static void Pay(double cash, PaySource source, double coin) => Console.WriteLine($"[umeng] pay {cash} from {source}");
    }

    public static class Analytics
    {
        public static void Event(string eventId) => Console.WriteLine("[umeng] event " + eventId);
    }
}

namespace DG.Tweening { }
namespace Com.LuisPedroFonseca.ProCamera2D { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.SocialPlatforms.GameCenter { }
