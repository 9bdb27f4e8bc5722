/*
 * Checks the saved profile and the loaded tables: a first start's defaults, a profile read back
 * after Restart, the gift, language and loop tables, stars that only rise, and a stored profile
 * missing keys. PlayerPrefs writes to a fresh temporary file for each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameHarness
{
    [Fact]
    public void FirstStartBuildsTheDefaultProfile()
    {
        Start();
        Assert.True(mGameData.first);
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Equal(17, mGameData.DBBallPerfabs.Count);
        Assert.True(mGameData.DBBallPerfabs["0"]);
        Assert.False(mGameData.DBBallPerfabs["1"]);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, mGameData.DBPropNums.Values.ToArray());
    }

    [Fact]
    public void SavedProfileComesBackOnTheNextStart()
    {
        Start();
        mGameData.CurrentGems = 321;
        mGameData.SignInTimer = "2040";
        // Ball 3 is unlocked, and prop 2 gets 4 and then loses 1 through CaculatingPropNum,
        // leaving the 3 checked after Restart.
        DataManager.UnLockBallPerfabs(3);
        DataManager.AddPropNum(2, 4);
        DataManager.CaculatingPropNum(2, 1);
        DataManager.SavePlayerDataNormal();

        // Restart clears every static and starts again on the same prefs file, so only what was
        // saved survives.
        Restart();
        Assert.False(mGameData.first);
        Assert.Equal(321, mGameData.CurrentGems);
        Assert.Equal("2040", mGameData.SignInTimer);
        Assert.True(mGameData.DBBallPerfabs["3"]);
        Assert.Equal(3, mGameData.DBPropNums["2"]);
    }

    [Fact]
    public void RewardAndLanguageTablesLoad()
    {
        Start();
        Assert.Equal(20, DataManager.GetGiftInfo(2).score);
        Assert.Equal(new[] { 2, 3, 0 }, DataManager.GetGiftInfo(2).rewardID);
        // An unknown gift id gives null.
        Assert.Null(DataManager.GetGiftInfo(99));
        Assert.Equal(mGameData.languagesENDic.Keys, mGameData.languagesCNDic.Keys);
        Assert.Equal("Shop", mGameData.languagesENDic["Shop"]);
        Assert.Equal("商店", mGameData.languagesCNDic["Shop"]);
    }

    [Fact]
    public void LoopTablesLoad()
    {
        Start();
        Assert.Equal(new[] { "Loop_0", "Loop_1", "Loop_2" }, mGameData.loopBattleDic.Keys.ToArray());
        Assert.Equal(5, mGameData.loopBattleDic["Loop_0"].weight);
        Assert.Equal(4, mGameData.loopDurabilityDic["5"]);
    }

    [Fact]
    public void SuccessStarsAreOnlyRaised()
    {
        Start();
        mGameData.currentLevel = 2;
        mGameData.successStars = 2;
        // Saving 2 stars and then 1 for level 2 keeps 2, both in memory and in the JdataStar
        // string.
        DataManager.SaveSuccessStars();
        mGameData.successStars = 1;
        DataManager.SaveSuccessStars();
        Assert.Equal(2, mGameData.DBJdata.GetJsonObject("2").GetInt("ScoreStar"));
        Assert.Contains("\"ScoreStar\":2", PlayerPrefs.GetString("JdataStar"));
    }

    [Fact]
    public void KeysMissingFromASavedProfileComeBackLockedOrZero()
    {
        // This profile lists only balls 0 and 1 and prop 0, so the other balls of the 17 and props
        // of the 5 are expected to be locked or zero.
        PlayerPrefs.SetString("PlayerData", "{\"CurrentGems\":5,\"BallDB\":{\"0\":1,\"1\":1},\"PropDB\":{\"0\":7}}");
        Start();
        Assert.Equal(5, mGameData.CurrentGems);
        Assert.True(mGameData.DBBallPerfabs["1"]);
        Assert.False(mGameData.DBBallPerfabs["16"]);
        Assert.Equal(7, mGameData.DBPropNums["0"]);
        Assert.Equal(0, mGameData.DBPropNums["4"]);
    }
}
