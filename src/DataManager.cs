/*
 * Loads, holds and saves the player's progress as JSON strings in PlayerPrefs, and loads read-only
 * config from Resources. On Awake it rebuilds mGameData's player record (gems, sign-in, gift
 * timer, ball skins, prop counts) from the "PlayerData" key, or builds first-run defaults, then
 * fills the reward table and the EN/CN text tables. Level stars are kept separately under
 * "JdataStar": LoadLevelStarInfo reads them into the level items and SaveSuccessStars writes one
 * level's result back. The small static helpers change mGameData in memory only; nothing reaches
 * PlayerPrefs until SavePlayerDataNormal or SaveSuccessStars runs.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Kept as a component so that Awake runs the loaders; most other members are static and work on
/// mGameData.
/// </summary>
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// 关卡数据
    /// </summary>
    public static List<levelItem> _LevelItems;
   
    /// <summary>
    /// 加载
    /// </summary>
    void Awake()
    {
        // Player data loads first. The gift and language loaders below do not read it, and each of
        // the three fills its own part of mGameData. Level stars are not loaded here:
        // LoadLevelStarInfo has to be called once _LevelItems is filled.
        LoadPlayerData();
        
        InitGiftByJson();

        InitLanguagesData();
    }
    #region 关卡数据

    /// <summary>
    /// 存储配置星星
    /// </summary>
    public static void SaveSuccessStars()
    {
        // Keys in DBJdata are the level number as a string. An existing entry is only raised,
        // never lowered: with 2 stars stored, a result of 3 stores 3 and a result of 1 leaves 2.
        if (mGameData.DBJdata.ContainsKey(mGameData.currentLevel.ToString()))
        {
            JsonObject JdataTemp = mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString());
            if (mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString()).GetInt("ScoreStar") < mGameData.successStars)
            {
                JdataTemp["ScoreStar"] = mGameData.successStars;
            }
        }
        else
        {
            // A level with no entry yet gets a fresh record with its ID and ScoreStar 0.
            JsonObject jd = new JsonObject();
            jd.Add("ID", mGameData.currentLevel);
            jd.Add("ScoreStar", 0);
            mGameData.DBJdata.Add("" + mGameData.currentLevel, jd);
        }
        // The whole star table is serialised again and overwrites the "JdataStar" string, so every
        // level's entry is written on each save.
        PlayerPrefs.SetString("JdataStar", mGameData.DBJdata.ToString());//保存json串
	}
    /// <summary>
    /// 加载关卡数据
    /// </summary>
    public static void LoadLevelStarInfo()
    {
        //第一次运行游戏
        if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || PlayerPrefs.GetString("JdataStar") == null)
        {
            // First run: one record per level with 0 stars, keyed by LevelID, and only level 1
            // unlocked. This table stays in memory and reaches PlayerPrefs only through a later
            // SaveSuccessStars.
            mGameData.DBJdata = new JsonObject();
            //初始化map
            for (int i = 0; i < _LevelItems.Count; i++)
            {
                JsonObject mJdata = new JsonObject();
                int GateIndex = _LevelItems[i].LevelID;
                int score= 0;
                mJdata.Add("ID", GateIndex);
                mJdata.Add("ScoreStar", score);
                //初始化的时候看一下是否需要解锁
                if (_LevelItems[i].LevelID == 1)
                {
                    _LevelItems[i].OpenLock();
                }
                mGameData.DBJdata.Add(GateIndex.ToString(), mJdata);
                // TotalStar is not reset in this branch, so TotalScore takes whatever it holds,
                // which is 0 on a fresh start.
                mGameData.TotalScore = TotalStar;
            }
        }
        else
        {
            // Saved run: each level item is matched to its record by LevelID.
            mGameData.DBJdata = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString("JdataStar"));
            //加载数据
            TotalStar = 0;
            // TotalStar was reset just above and is summed here only over the levels that pass
            // both checks below.
            for (int i = 0; i < _LevelItems.Count; i++)
            {
                if (mGameData.DBJdata.ContainsKey(_LevelItems[i].LevelID.ToString()))
                {
                    // A record is applied only when index i holds level i+1. An item out of that
                    // order is skipped and adds no stars.
                    if ((i + 1) == _LevelItems[i].LevelID)
                    {
                        //Load关卡信息
                        _LevelItems[i].OnInit(mGameData.DBJdata.GetJsonObject(_LevelItems[i].LevelID.ToString()).GetInt("ScoreStar"));
                        //累计拥有的星星
                        TotalStar += mGameData.DBJdata.GetJsonObject(_LevelItems[i].LevelID.ToString()).GetInt("ScoreStar");
                        //初始化的时候看一下是否需要解锁
                        if (_LevelItems[i].LevelID == 1)
                        {
                            // Level 1 with 0 stars is still opened, so a player who has not
                            // cleared it yet can play it.
                            if (mGameData.DBJdata.GetJsonObject(_LevelItems[i].LevelID.ToString()).GetInt("ScoreStar") == 0)
                            {
                                _LevelItems[i].OpenLock();
                            }
                        }
                        // Any level with stars is opened and also opens the next one. Example:
                        // with stars 3, 0, 0 for levels 1 to 3, level 1 opens itself and level 2,
                        // while this loop never opens level 3.
                        if (mGameData.DBJdata.GetJsonObject(_LevelItems[i].LevelID.ToString()).GetInt("ScoreStar") != 0)
                        {
                            _LevelItems[i].OpenLock();
                            // The bound comes from GameController's levelBuilder.levelCount, not
                            // from _LevelItems.Count, so the two have to agree for _LevelItems[i +
                            // 1] to be in range.
                            if(i+1< GameController._instance.mapRoot.levelBuilder.levelCount.Length)
                            {
                                _LevelItems[i + 1].OpenLock();
                            }
                        }
                        // count holds the same star value that was passed to OnInit.
                        _LevelItems[i].count= mGameData.DBJdata.GetJsonObject(_LevelItems[i].LevelID.ToString()).GetInt("ScoreStar");
						
                    }
                }
                else
                {
                    // A level with no saved record gets a 0-star record here. Like the first-run
                    // table, it is persisted only by a later SaveSuccessStars.
                    JsonObject jd = new JsonObject();
                    jd.Add("ID", _LevelItems[i].LevelID);
                    jd.Add("ScoreStar", 0);
                    mGameData.DBJdata.Add("" + _LevelItems[i].LevelID, jd);
                }
            }
            mGameData.TotalScore = TotalStar;
        }
    }

    #endregion

    /// <summary>
    /// 解锁小球预设
    /// </summary>
    /// <param name="ID"></param>
    public static void UnLockBallPerfabs(int ID)
    {
        // Changes only the in-memory flag; SavePlayerDataNormal turns it into a 1 in BallDB.
        // LoadPlayerData creates skin IDs 0 to 16.
        mGameData.DBBallPerfabs[ID.ToString()] = true;
    }
    /// <summary>
    /// 道具处理计算次数的数据方法
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="usedNum"></param>
    public static void CaculatingPropNum(int ID, int usedNum)
    {
        // Subtracts usedNum from the stored count of prop ID, with no lower bound: 2 left minus 3
        // used stores -1. The change stays in memory until SavePlayerDataNormal copies DBPropNums
        // into PropDB.
        int currentNum = mGameData.DBPropNums[ID.ToString()];

        currentNum -= usedNum;

        mGameData.DBPropNums[ID.ToString()] = currentNum;
    }
    /// <summary>
    /// 道具处理增加次数的数据方法
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="AddNum"></param>
    public static void AddPropNum(int ID, int AddNum)
    {
        // Adds AddNum to the count of prop ID, so a negative AddNum lowers it. LoadPlayerData sets
        // up props 0 to 4.
        int currentNum = mGameData.DBPropNums[ID.ToString()];

        currentNum += AddNum;

        mGameData.DBPropNums[ID.ToString()] = currentNum;
    }

    #region 保存玩家数据
    /// <summary>
    /// Copies the mGameData fields into DBPlayerData under the same keys LoadPlayerData reads back
    /// (CollectStar holds awardStarCount). It then syncs the ball and prop sub-objects and writes
    /// the whole record to "PlayerData".
    /// </summary>
    public static void SavePlayerDataNormal()
    {
        //赋值签到时间
        mGameData.DBPlayerData["SignInTimer"] = mGameData.SignInTimer;
        //赋值宝石数
        mGameData.DBPlayerData["CurrentGems"] = mGameData.CurrentGems;
        //赋值已经签到的天数
        mGameData.DBPlayerData["CurrentSignInTimes"] = mGameData.CurrentSignInTimes;
        //当前可使用的球预设
        mGameData.DBPlayerData["CurrentBallPerfabs"] = mGameData.CurrentBallPerfabs;
        //礼物到期的天数
        mGameData.DBPlayerData["OpenGiftTimeDay"] = mGameData.OpenGiftTimeDay;
        //礼物到期的小时
        mGameData.DBPlayerData["OpenGiftTimeHour"] = mGameData.OpenGiftTimeHour;
        //礼物到期的分钟
        mGameData.DBPlayerData["OpenGiftTimerMinute"] = mGameData.OpenGiftTimerMinute;
        //礼物到期的秒
        mGameData.DBPlayerData["OpenGiftTimerSecond"] = mGameData.OpenGiftTimerSecond;
        //剩余到期的小时
        mGameData.DBPlayerData["remainHour"] = mGameData.remainHour;
        //剩余到期的分钟
        mGameData.DBPlayerData["remainMinute"] = mGameData.remainMinute;
        //是否可领取
        mGameData.DBPlayerData["isAward"] = mGameData.isAward;
        //赋值当前的历史最高分
        mGameData.DBPlayerData["MaxScore"] = mGameData.MaxScore;
        //赋值已经保存的宝物数量
        mGameData.DBPlayerData["CollectStar"] = mGameData.awardStarCount;

        // BallDB and PropDB have to exist in DBPlayerData already; both are created on first run.
        JsonObject Jd = mGameData.DBPlayerData.GetJsonObject("BallDB");
        JsonObject Jp = mGameData.DBPlayerData.GetJsonObject("PropDB");

        // Walks the keys "0" to Count-1, so DBBallPerfabs is expected to use consecutive numeric
        // string keys. An unlocked skin is stored as 1 and a locked one as 0.
        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            if (Jd.ContainsKey(i + ""))
            {
                if (mGameData.DBBallPerfabs[i + ""])
                {
                    Jd[i + ""] = 1;
                }
                else
                {
                    Jd[i + ""] = 0;
                }
            }
            else
            {
                // A slot missing from the JSON is added as 0 even if its flag is true. It gets its
                // real value on the following save, when the key exists.
                Jd.Add(i.ToString(), 0);
            }
        }
        // Props follow the same pattern: each count is copied, and a missing key is added as 0 and
        // filled on the next save.
        for (int i = 0; i < mGameData.DBPropNums.Count; i++)
        {
            if (Jp.ContainsKey(i.ToString()))
            {
                Jp[i.ToString()] = mGameData.DBPropNums[i.ToString()];
            }
            else
            {
                Jp.Add(i.ToString(), 0);
            }
        }
        // Serialises the full record again, replacing the previous string.
        PlayerPrefs.SetString("PlayerData", mGameData.DBPlayerData.ToString());
    }
    #endregion

    #region 读取玩家数据
    /// <summary>
    /// Fills DBPlayerData and the DBBallPerfabs and DBPropNums tables. The plain fields of
    /// mGameData are assigned only in the restore branch.
    /// </summary>
    public void LoadPlayerData()
    {

        //其他数据存储在配置表
        if (PlayerPrefs.GetString("PlayerData").Equals(string.Empty) || PlayerPrefs.GetString("PlayerData") == null)
        {
            // First run: first is set and the defaults go into DBPlayerData only.
            // mGameData.CurrentGems and the other fields are not assigned here, and nothing is
            // written to PlayerPrefs until SavePlayerDataNormal. remainHour and remainMinute get
            // no default key and appear after the first save.
            mGameData.first = true;
            mGameData.DBPlayerData = new JsonObject();
            //初始化签到宝箱标记
            mGameData.DBPlayerData.Add("CurrentGems", 100);
            mGameData.DBPlayerData.Add("SignInTimer", string.Empty);
            mGameData.DBPlayerData.Add("CurrentSignInTimes", 0);
            mGameData.DBPlayerData.Add("CurrentBallPerfabs", 0);

            //开礼物的时间 ：天数 小时 分钟  秒
            mGameData.DBPlayerData.Add("OpenGiftTimeDay", 32);
            mGameData.DBPlayerData.Add("OpenGiftTimeHour", 25);
            mGameData.DBPlayerData.Add("OpenGiftTimerMinute", 62);
            mGameData.DBPlayerData.Add("OpenGiftTimerSecond", 0);
            mGameData.DBPlayerData.Add("MaxScore", 0);
            mGameData.DBPlayerData.Add("CollectStar", 0);
            mGameData.DBPlayerData.Add("isAward", false);




            //添加小球外观数据                             
            JsonObject jd = new JsonObject();
            //添加道具数据
            JsonObject jp = new JsonObject();


            // 17 ball skins. Skin 0 starts unlocked (1 / true) and skins 1 to 16 start locked (0 /
            // false), with the JSON object and the in-memory table kept in step.
            for (int i = 0; i < 17; i++)
            {
                if (i == 0)
                {
                    jd.Add("" + i, 1);
                    mGameData.DBBallPerfabs.Add("" + i, true);
                }
                else
                {
                    jd.Add("" + i, 0);
                    mGameData.DBBallPerfabs.Add("" + i, false);
                }

            }

            // 5 props, IDs 0 to 4, each starting at 0.
            for (int i = 0; i < 5; i++)
            {
                jp.Add("" + i, 0);
                mGameData.DBPropNums.Add("" + i, 0);
            }

            mGameData.DBPlayerData.Add("BallDB", jd);
            mGameData.DBPlayerData.Add("PropDB", jp);

        }
        else
        {
            // Restore: each field is read only when its key exists, so a record without a key
            // leaves that field at its current value.
            mGameData.first = false;
            mGameData.DBPlayerData = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString("PlayerData"));
            //读取签到数据
            if (mGameData.DBPlayerData.ContainsKey("SignInTimer"))
            {
                mGameData.SignInTimer = mGameData.DBPlayerData.GetString("SignInTimer");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentGems"))
            {
                mGameData.CurrentGems = mGameData.DBPlayerData.GetInt("CurrentGems");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentSignInTimes"))
            {
                mGameData.CurrentSignInTimes = mGameData.DBPlayerData.GetInt("CurrentSignInTimes");
            }
            if (mGameData.DBPlayerData.ContainsKey("CurrentBallPerfabs"))
            {
                mGameData.CurrentBallPerfabs = mGameData.DBPlayerData.GetInt("CurrentBallPerfabs");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeDay"))
            {
                mGameData.OpenGiftTimeDay = mGameData.DBPlayerData.GetInt("OpenGiftTimeDay");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeHour"))
            {
                mGameData.OpenGiftTimeHour = mGameData.DBPlayerData.GetInt("OpenGiftTimeHour");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerMinute"))
            {
                mGameData.OpenGiftTimerMinute = mGameData.DBPlayerData.GetInt("OpenGiftTimerMinute");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerSecond"))
            {
                mGameData.OpenGiftTimerSecond = mGameData.DBPlayerData.GetInt("OpenGiftTimerSecond");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("remainHour"))
            {
                mGameData.remainHour = mGameData.DBPlayerData.GetInt("remainHour");
            }
            //存储的时间数据
            if (mGameData.DBPlayerData.ContainsKey("remainMinute"))
            {
                mGameData.remainMinute = mGameData.DBPlayerData.GetInt("remainMinute");
            }
            if (mGameData.DBPlayerData.ContainsKey("isAward"))
            {
                mGameData.isAward = mGameData.DBPlayerData.GetBoolean("isAward");
            }
            //读取历史最高分
            if (mGameData.DBPlayerData.ContainsKey("MaxScore"))
            {
                mGameData.MaxScore = mGameData.DBPlayerData.GetInt("MaxScore");
            }

            //读取宝物
            if (mGameData.DBPlayerData.ContainsKey("CollectStar"))
            {
                mGameData.awardStarCount = mGameData.DBPlayerData.GetInt("CollectStar");
            }

            //读取小球皮肤数据
            if (mGameData.DBPlayerData.ContainsKey("BallDB"))
            {
                JsonObject Jd = mGameData.DBPlayerData.GetJsonObject("BallDB");
                // Always builds 17 skin flags, and any non-zero value counts as unlocked. A slot
                // missing from the saved JSON is added as 0 and treated as locked, and the padded
                // object is stored back under BallDB.
                for (int i = 0; i < 17; i++)
                {
                    bool state = false;
                    if (Jd.ContainsKey(i + ""))
                    {
                        if (Jd.GetInt(i + "") == 0)
                        {
                            state = false;
                        }
                        else
                        {
                            state = true;
                        }
                    }
                    else
                    {
                        Jd.Add(i + "", 0);
                        mGameData.DBPlayerData["BallDB"] = Jd;
                    }
                    mGameData.DBBallPerfabs.Add(i + "", state);
                }
            }
            //读取道具数据
            if (mGameData.DBPlayerData.ContainsKey("PropDB"))
            {
                JsonObject Jp = mGameData.DBPlayerData.GetJsonObject("PropDB");
                // Likewise 5 prop counts, where a missing slot is added with count 0. If BallDB or
                // PropDB is absent altogether, the matching table is left unfilled.
                for (int i = 0; i < 5; i++)
                {
                    int num = 0;
                    if (Jp.ContainsKey(i + ""))
                    {
                        num = Jp.GetInt(i + "");
                    }
                    else
                    {
                        Jp.Add(i + "", 0);
                        mGameData.DBPlayerData["PropDB"] = Jp;
                    }
                    mGameData.DBPropNums.Add(i + "", num);
                }
            }
        }
    }
    #endregion

    #region 初始化奖励数据
    /// <summary>
    /// Reads the reward table from Resources/config/Reward. It is a JSON array of objects with
    /// string fields ID and Score and a RewardList of objects holding RewardID and Weight. ID,
    /// Score and RewardID are parsed with int.Parse, so they have to be numeric strings, while
    /// Weight is read as a number.
    /// </summary>
    private void InitGiftByJson()
    {
        // isFirst is set each time this runs, whatever the file contains.
        mGameData.isFirst = true;

        //初始化奖励数据
        TextAsset GiftFile = Resources.Load<TextAsset>("config/Reward");
        if (GiftFile.text != null)
        {
            JsonArray jsonObject = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(GiftFile.text);
            for (int i = 0; i < jsonObject.Count; i++)
            {
                H_BattleGift mItemData = new H_BattleGift();
                JsonObject jsonItem = jsonObject[i] as JsonObject;
                mItemData.id = int.Parse(jsonItem.GetString("ID"));
                mItemData.score = int.Parse(jsonItem.GetString("Score"));
                JsonArray looksArray = jsonItem.GetJsonArray("RewardList");

                // RewardList entry j goes to slot j of rewardID and rewardCount, so both need at
                // least as many slots as the list has entries.
                for (int j = 0; j < looksArray.Count; j++)
                {
                    JsonObject lookItem = looksArray[j] as JsonObject;
                    mItemData.rewardID[j] = int.Parse(lookItem.GetString("RewardID"));
                    mItemData.rewardCount[j] = lookItem.GetInt("Weight");
                }
                // Entries are keyed by their parsed ID, which GetGiftInfo looks up.
                mGameData.rewardDic.Add(mItemData.id, mItemData);
            }

        }
    }
    #endregion

    #region 初始化语言文件
    /// <summary>
    /// Loads Resources/config/Language, an object with EN and CN sections, and copies a fixed list
    /// of text keys from each into languagesENDic and languagesCNDic. Both blocks list the same
    /// keys, so a new text needs a line in each block.
    /// </summary>
    public void InitLanguagesData()
    {
        TextAsset LanguagesFile = Resources.Load<TextAsset>("config/Language");
        JsonObject language = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(LanguagesFile.text);

        //英文
        JsonObject json = language.GetJsonObject("EN");
        mGameData.languagesENDic.Add("Language", json.GetString("Language"));
        mGameData.languagesENDic.Add("SignName", json.GetString("SignName"));
        mGameData.languagesENDic.Add("SignIn", json.GetString("SignIn"));
        mGameData.languagesENDic.Add("Double", json.GetString("Double"));
        mGameData.languagesENDic.Add("Shop", json.GetString("Shop"));
        mGameData.languagesENDic.Add("Ball", json.GetString("Ball"));
        mGameData.languagesENDic.Add("Infinity",json.GetString("Infinity"));
        mGameData.languagesENDic.Add("Treasure", json.GetString("Treasure"));
        mGameData.languagesENDic.Add("Preview", json.GetString("Preview"));        
        mGameData.languagesENDic.Add("PreviewOK", json.GetString("PreviewOK"));
        mGameData.languagesENDic.Add("Prop", json.GetString("Prop"));
        mGameData.languagesENDic.Add("Recover", json.GetString("Recover"));        
        mGameData.languagesENDic.Add("YES", json.GetString("YES"));                    
        mGameData.languagesENDic.Add("NO", json.GetString("NO"));
        mGameData.languagesENDic.Add("RebornTitle", json.GetString("RebornTitle"));
        mGameData.languagesENDic.Add("RebornVedio", json.GetString("RebornVedio"));
        mGameData.languagesENDic.Add("RebornReject", json.GetString("RebornReject"));
        mGameData.languagesENDic.Add("FailLevel", json.GetString("FailLevel"));
        mGameData.languagesENDic.Add("FailLose", json.GetString("FailLose"));
        mGameData.languagesENDic.Add("H_BallResult", json.GetString("H_BallResult"));

        mGameData.languagesENDic.Add("LoopRebornTitle", json.GetString("LoopRebornTitle"));
        mGameData.languagesENDic.Add("LoopRebornContinue", json.GetString("LoopRebornContinue"));
        mGameData.languagesENDic.Add("LoopRebornReject", json.GetString("LoopRebornReject"));
        mGameData.languagesENDic.Add("LoopResult", json.GetString("LoopResult"));

        mGameData.languagesENDic.Add("Restart", json.GetString("Restart"));
        mGameData.languagesENDic.Add("BackMain", json.GetString("BackMain"));
        mGameData.languagesENDic.Add("SlideTip", json.GetString("SlideTip"));
        mGameData.languagesENDic.Add("AimTip", json.GetString("AimTip"));
        mGameData.languagesENDic.Add("PropTip", json.GetString("PropTip"));
        mGameData.languagesENDic.Add("H_BallPreview", json.GetString("H_BallPreview"));


        mGameData.languagesENDic.Add("NOADS", json.GetString("NOADS"));
        mGameData.languagesENDic.Add("RecoverBuy", json.GetString("RecoverBuy"));          
        mGameData.languagesENDic.Add("ShopName", json.GetString("ShopName"));
        mGameData.languagesENDic.Add("origin", json.GetString("origin"));           
        mGameData.languagesENDic.Add("orange", json.GetString("orange"));          
        mGameData.languagesENDic.Add("watermelon", json.GetString("watermelon"));           
        mGameData.languagesENDic.Add("kififruit", json.GetString("kififruit"));        
        mGameData.languagesENDic.Add("Dragonfruit", json.GetString("Dragonfruit"));        
        mGameData.languagesENDic.Add("onion", json.GetString("onion"));
        mGameData.languagesENDic.Add("pomelo", json.GetString("pomelo"));        
        mGameData.languagesENDic.Add("hamimelon", json.GetString("hamimelon"));         
        mGameData.languagesENDic.Add("carambola", json.GetString("carambola"));        
        mGameData.languagesENDic.Add("pineapple", json.GetString("pineapple"));       
        mGameData.languagesENDic.Add("pepper", json.GetString("pepper"));         
        mGameData.languagesENDic.Add("mangosteen", json.GetString("mangosteen"));            
        mGameData.languagesENDic.Add("fairyfruit", json.GetString("fairyfruit"));        
        mGameData.languagesENDic.Add("pomegranate", json.GetString("pomegranate"));           
        mGameData.languagesENDic.Add("tomato", json.GetString("tomato"));         
        mGameData.languagesENDic.Add("coconut", json.GetString("coconut"));         
        mGameData.languagesENDic.Add("cabbage", json.GetString("cabbage"));          
        mGameData.languagesENDic.Add("inuse", json.GetString("inuse"));         
        mGameData.languagesENDic.Add("select",json.GetString("select"));       
        mGameData.languagesENDic.Add("BallText",json.GetString("BallText"));       
        mGameData.languagesENDic.Add("Success",json.GetString("Success"));       
        mGameData.languagesENDic.Add("Losed",json.GetString("Losed"));


        //中文
        json = language.GetJsonObject("CN");
        mGameData.languagesCNDic.Add("Language", json.GetString("Language"));
        mGameData.languagesCNDic.Add("SignName", json.GetString("SignName"));
        mGameData.languagesCNDic.Add("SignIn", json.GetString("SignIn"));
        mGameData.languagesCNDic.Add("Double", json.GetString("Double"));
        mGameData.languagesCNDic.Add("Shop", json.GetString("Shop"));
        mGameData.languagesCNDic.Add("Ball", json.GetString("Ball"));
        mGameData.languagesCNDic.Add("Infinity", json.GetString("Infinity"));
        mGameData.languagesCNDic.Add("Treasure", json.GetString("Treasure"));
        mGameData.languagesCNDic.Add("Preview", json.GetString("Preview"));
        mGameData.languagesCNDic.Add("PreviewOK", json.GetString("PreviewOK"));
        mGameData.languagesCNDic.Add("Prop", json.GetString("Prop"));
        mGameData.languagesCNDic.Add("Recover", json.GetString("Recover"));        
        mGameData.languagesCNDic.Add("YES", json.GetString("YES"));                   
        mGameData.languagesCNDic.Add("NO", json.GetString("NO"));
        mGameData.languagesCNDic.Add("RebornTitle", json.GetString("RebornTitle"));
        mGameData.languagesCNDic.Add("RebornVedio", json.GetString("RebornVedio"));
        mGameData.languagesCNDic.Add("RebornReject", json.GetString("RebornReject"));
        mGameData.languagesCNDic.Add("FailLevel", json.GetString("FailLevel"));
        mGameData.languagesCNDic.Add("FailLose", json.GetString("FailLose"));
        mGameData.languagesCNDic.Add("H_BallResult", json.GetString("H_BallResult"));

        mGameData.languagesCNDic.Add("LoopRebornTitle", json.GetString("LoopRebornTitle"));
        mGameData.languagesCNDic.Add("LoopRebornContinue", json.GetString("LoopRebornContinue"));
        mGameData.languagesCNDic.Add("LoopRebornReject", json.GetString("LoopRebornReject"));
        mGameData.languagesCNDic.Add("LoopResult", json.GetString("LoopResult"));

        mGameData.languagesCNDic.Add("Restart", json.GetString("Restart"));
        mGameData.languagesCNDic.Add("BackMain", json.GetString("BackMain"));
        mGameData.languagesCNDic.Add("SlideTip", json.GetString("SlideTip"));
        mGameData.languagesCNDic.Add("AimTip", json.GetString("AimTip"));
        mGameData.languagesCNDic.Add("PropTip", json.GetString("PropTip"));
        mGameData.languagesCNDic.Add("H_BallPreview", json.GetString("H_BallPreview"));
        mGameData.languagesCNDic.Add("NOADS", json.GetString("NOADS"));
        mGameData.languagesCNDic.Add("RecoverBuy", json.GetString("RecoverBuy"));      
        mGameData.languagesCNDic.Add("ShopName", json.GetString("ShopName"));
        mGameData.languagesCNDic.Add("origin", json.GetString("origin"));
        mGameData.languagesCNDic.Add("orange", json.GetString("orange"));
        mGameData.languagesCNDic.Add("watermelon", json.GetString("watermelon"));
        mGameData.languagesCNDic.Add("kififruit", json.GetString("kififruit"));            
        mGameData.languagesCNDic.Add("Dragonfruit", json.GetString("Dragonfruit"));
        mGameData.languagesCNDic.Add("onion", json.GetString("onion"));
        mGameData.languagesCNDic.Add("pomelo", json.GetString("pomelo"));
        mGameData.languagesCNDic.Add("hamimelon", json.GetString("hamimelon"));            
        mGameData.languagesCNDic.Add("carambola", json.GetString("carambola"));           
        mGameData.languagesCNDic.Add("pineapple", json.GetString("pineapple"));           
        mGameData.languagesCNDic.Add("pepper", json.GetString("pepper"));            
        mGameData.languagesCNDic.Add("mangosteen", json.GetString("mangosteen"));            
        mGameData.languagesCNDic.Add("fairyfruit", json.GetString("fairyfruit"));              
        mGameData.languagesCNDic.Add("pomegranate", json.GetString("pomegranate"));          
        mGameData.languagesCNDic.Add("tomato", json.GetString("tomato"));            
        mGameData.languagesCNDic.Add("coconut", json.GetString("coconut"));        
        mGameData.languagesCNDic.Add("cabbage", json.GetString("cabbage"));            
        mGameData.languagesCNDic.Add("inuse", json.GetString("inuse"));        
        mGameData.languagesCNDic.Add("select",json.GetString("select"));
        mGameData.languagesCNDic.Add("BallText",json.GetString("BallText"));
        mGameData.languagesCNDic.Add("Success",json.GetString("Success"));
        mGameData.languagesCNDic.Add("Losed",json.GetString("Losed"));

    }
    #endregion
    /// <summary>
    /// 获得奖励物品
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static H_BattleGift GetGiftInfo(int index)
    {
        // When index is not a loaded reward ID, it logs an error and returns null, so callers have
        // to check the result.
        if (mGameData.rewardDic.ContainsKey(index))
        {
            return mGameData.rewardDic[index];
        }
        else
        {
            Debug.LogError("不存在");
            return null;
        }
    }

    /// <summary>
    /// 拥有的星星总数
    /// </summary>
    private static int TotalStar = 0;
}
