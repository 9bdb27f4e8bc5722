/*
 * Static fields hold the lookup tables, the raw JSON data and profile, the saved profile values
 * and the current battle's counters. Any script reads and writes them directly, and they keep
 * their values for as long as the program runs. Beside them sit the mode, collider and screen
 * enums, the reward and loop-pattern records, a hex color parser, an aspect-ratio classifier and a
 * delayed-action scheduler.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The game's shared state: the saved profile as loaded by DataManager, the tables, and the state
/// of the battle in play. Starting values match the first-run profile that DataManager writes.
/// </summary>
public static class mGameData
{
    public static Dictionary<string, bool> DBBallPerfabs = new Dictionary<string, bool>();
    public static Dictionary<string, int> DBPropNums = new Dictionary<string, int>();
    public static Dictionary<int, H_BattleGift> rewardDic = new Dictionary<int, H_BattleGift>();
    public static Dictionary<string, string> languagesENDic = new Dictionary<string, string>();
    public static Dictionary<string, string> languagesCNDic = new Dictionary<string, string>();
    /// <summary>
    /// Static initializers run in textual order, so languagesENDic already exists here. This field
    /// starts as that same dictionary object, not a copy, so lookups read the English table until
    /// the field is reassigned.
    /// </summary>
    public static Dictionary<string, string> currentLanguageDic = languagesENDic;
    public static Dictionary<string, LoopBattle> loopBattleDic = new Dictionary<string, LoopBattle>();
    public static Dictionary<string, int> loopDurabilityDic = new Dictionary<string, int>();
    public static JsonObject DBJdata = new JsonObject();
    public static JsonObject DBPlayerData = new JsonObject();

    //存档
    public static bool first;
    public static bool isFirst;
    public static int CurrentGems = 100;
    public static string SignInTimer = string.Empty;
    public static int CurrentSignInTimes;
    public static int CurrentBallPerfabs;
    public static int OpenGiftTimeDay = 32;
    public static int OpenGiftTimeHour = 25;
    public static int OpenGiftTimerMinute = 62;
    public static int OpenGiftTimerSecond;
    public static int remainHour;
    public static int remainMinute;
    public static bool isAward;
    public static int MaxScore;
    public static int awardStarCount;
    public static int TotalScore;
    public static string language = "EN";

    //战斗
    public static GameModel mGameModel = GameModel.LevelBattle;
    public static bool OnBattle;
    public static int currentLevel = 1;
    public static int CurrentScore;
    public static int gainScore;
    public static int successStars;
    public static int oneStar, twoStar, threeStar;
    public static int initballNum = 60;
    public static int BallNum;
    public static bool hasDropPoint;
    public static Vector2 dropPoint = new Vector2(2.6f, 0.75f);
    public static Vector2 Origin = new Vector2(0f, -4f);
    public static int currentPlusCount;
    public static int awardBallLevel;
    public static int awardBallCount;
}

public enum GameModel { LevelBattle, H_Battle, C_Battle }

public enum ColliderType { Chunk, Prop }

public enum ResolutionType { Screen_Normal, Screen_Large_IphoneX, Screen_Large_Ipad }

/// <summary>One treasure of the H-ball mode: the score that opens it and up to three items.</summary>
public class H_BattleGift
{
    public int id;
    public int score;
    public int[] rewardID = new int[3];
    public int[] rewardCount = new int[3];
}

/// <summary>One row pattern of the loop mode and its weight in the draw.</summary>
public class LoopBattle
{
    public string ID;
    public int weight;
}

public class BezierBase : MonoBehaviour
{
}

public class CollisionControllerTest : MonoBehaviour
{
    public enum CollisionType { OldType, NewType }
    public CollisionType _CollisionType = CollisionType.OldType;
}

public static class HexColor
{
    /// <summary>"RRGGBBAA" to a Color.</summary>
    public static Color HexToColor(string hex)
    {
        // Part(i) parses characters 2i and 2i+1 as one hex byte and scales it to 0..1, so
        // "FF8000FF" gives r 1, g 128/255 ≈ 0.502, b 0, a 1. Fewer than eight characters make
        // Substring throw, and non-hex characters make ToInt32 throw FormatException.
        float Part(int i) => System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
        return new Color(Part(0), Part(1), Part(2), Part(3));
    }
}

public static class DeviceUtil
{
    public static ResolutionType ScreenType()
    {
        // Height over width: height 2436 over width 1125 gives 2.17 and Screen_Large_IphoneX, 2048
        // over 1536 gives 1.33 and Screen_Large_Ipad, 1920 over 1080 gives 1.78 and Screen_Normal.
        // A landscape screen, with a ratio below 1, always gets Screen_Large_Ipad.
        float ratio = (float)Screen.height / Screen.width;
        if (ratio > 2f) return ResolutionType.Screen_Large_IphoneX;
        if (ratio < 1.5f) return ResolutionType.Screen_Large_Ipad;
        return ResolutionType.Screen_Normal;
    }
}

/// <summary>Runs an action once a span of game time has passed.</summary>
public class LogicScheduler : MonoBehaviour
{
    class Job { public float at; public System.Action action; }
    readonly List<Job> jobs = new List<Job>();

    public void Schedule(System.Action action, float seconds)
    {
        jobs.Add(new Job { at = Time.time + seconds, action = action });
    }

    void Update()
    {
        // FindAll returns a new list, so removing from jobs inside the loop is allowed, and a job
        // an action schedules now runs on a later Update at the earliest. Each job is removed
        // before its action runs, so an action can reschedule itself. If an action throws, the
        // remaining due jobs wait for the next Update.
        foreach (Job job in jobs.FindAll(j => j.at <= Time.time))
        {
            jobs.Remove(job);
            job.action();
        }
    }
}
