/*
 * Drives the main screen through clicks and checks the level list, stars saved in JdataStar, the
 * language switch, the daily sign-in and its video, and the music setting. Several tests call
 * Restart to prove a change was saved, because it clears all statics and reads the same profile
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MainScreenTests : GameHarness
{
    const string Main = "Canvas/UIMain/";
    const string Levels = Main + "CenterContent/Scroll View/Viewport/Content/";
    const string Sign = Main + "SignInPlane/";

    /// <summary>
    /// Whether a level is open is read from the enabled state of the Button on the item's BG.
    /// </summary>
    static bool LevelOpen(int i) => Scene.FindPath(Levels + "LevelItems(Clone)[" + i + "]/BG").GetComponent<Button>().enabled;

    [Fact]
    public void StartShowsThreeLevelsWithOnlyTheFirstOpen()
    {
        Start();
        Assert.Equal("1", Text(Levels + "LevelItems(Clone)[0]/BG/UnLock/Title"));
        Assert.Equal(new[] { true, false, false }, new[] { LevelOpen(0), LevelOpen(1), LevelOpen(2) });
        // Only three level items are built, so a fourth path finds nothing.
        Assert.Null(Scene.FindPath(Levels + "LevelItems(Clone)[3]"));
    }

    [Fact]
    public void SavedStarShowsAndOpensTheNextLevel()
    {
        // One star on level 1 opens level 2 while level 3 stays locked, and the total star text
        // reads 1.
        PlayerPrefs.SetString("JdataStar", "{\"1\":{\"ID\":1,\"ScoreStar\":1},\"2\":{\"ID\":2,\"ScoreStar\":0}}");
        Start();
        Assert.True(Active(Levels + "LevelItems(Clone)[0]/BG/UnLock/Star1"));
        Assert.False(Active(Levels + "LevelItems(Clone)[0]/BG/UnLock/Star2"));
        Assert.Equal(new[] { true, true, false }, new[] { LevelOpen(0), LevelOpen(1), LevelOpen(2) });
        Assert.Equal("1", Text(Main + "TopPlane/BG/TotalStar/Text"));
    }

    [Fact]
    public void ChineseIsShownAndKeptForTheNextStart()
    {
        Start();
        Click(Main + "TopPlane/BG/Setting");
        Click(Main + "SettingPlane/Language");
        Click(Main + "LanguageSelect/CNButton");
        Assert.Equal("商店", Text(Main + "BottonPlane/BG/Shop/Text"));
        // The switch changes the dictionary used for text lookups, not only the labels on show.
        Assert.Equal("重新开始本关？", mGameData.currentLanguageDic["Restart"]);

        Restart();
        // The settings label is still Chinese after Restart, so the choice was saved. Switching to
        // English then restores the shop label.
        Assert.Equal("语言", Text(Main + "SettingPlane/Language/Text"));
        Click(Main + "TopPlane/BG/Setting");
        Click(Main + "SettingPlane/Language");
        Click(Main + "LanguageSelect/ENButton");
        Assert.Equal("Shop", Text(Main + "BottonPlane/BG/Shop/Text"));
    }

    [Fact]
    public void SignInPaysOncePerDayAndIsSaved()
    {
        Start();
        // A first start shows the sign-in plane at once.
        Assert.True(Active(Sign));
        Click(Sign + "BG/SignInButton");
        // Day one pays 50 gems on top of the first start's 100, and the award tip shows x50.
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.Equal("x50", Text("Canvas/UIAwardTip/Item0/Count"));
        Assert.True(Active(Sign + "BG/Day1/Check"));
        // This calls Player.Click directly because the Click helper would fail on this expected
        // refusal. A second claim on the same day is reported as not clickable.
        Assert.StartsWith("Canvas/UIMain/SignInPlane/BG/SignInButton is not", Player.Click(Sign + "BG/SignInButton"));

        Restart();
        Assert.Equal(150, mGameData.CurrentGems);
        // Once today is claimed, the plane no longer opens by itself. LoginGifts reopens it with
        // the claim button disabled.
        Assert.False(Active(Sign));
        Click(Main + "TopPlane/BG/LoginGifts");
        Assert.False(Scene.FindPath(Sign + "BG/SignInButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AfterTheSeventhDayTheNextClaimPaysDayOne()
    {
        Start();
        // With seven days already counted and another stored sign-in day, the next claim starts
        // over at day one: 50 gems and a count of 1.
        mGameData.SignInTimer = "20261201";
        mGameData.CurrentSignInTimes = 7;
        DataManager.SavePlayerDataNormal();
        Restart();
        Click(Sign + "BG/SignInButton");
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.Equal(1, mGameData.CurrentSignInTimes);
        Assert.True(Active(Sign + "BG/Day1/Check"));
    }

    [Fact]
    public void SignInVideoPaysOnlyWhenFinished()
    {
        Start();
        // A skipped video pays nothing and counts no sign-in.
        Advertisement.NextResult = ShowResult.Skipped;
        Click(Sign + "BG/VedioButton");
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Equal(0, mGameData.CurrentSignInTimes);

        Advertisement.NextResult = ShowResult.Finished;
        // A finished video pays 100 gems, taking 100 to 200, and counts as the day's sign-in,
        // which disables the normal claim button.
        Click(Sign + "BG/VedioButton");
        Assert.Equal(200, mGameData.CurrentGems);
        Assert.Equal(1, mGameData.CurrentSignInTimes);
        Assert.False(Scene.FindPath(Sign + "BG/SignInButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void MusicOffStopsTheSounds()
    {
        Start();
        Click(Main + "TopPlane/BG/Setting");
        Click(Main + "SettingPlane/Music");
        Assert.True(SoundManager.Instance.isStop);
        Assert.True(Active(Main + "SettingPlane/Music/MusicOFF"));
        // Only output written after this point is searched, so sounds from before the music was
        // switched off are ignored.
        int before = output.ToString().Length;
        Click(Main + "SettingPlane/Close");
        Assert.DoesNotContain("[sound]", output.ToString().Substring(before));
        Click(Main + "TopPlane/BG/Setting");
        Click(Main + "SettingPlane/Music");
        // Turning the music back on plays the BGM again.
        Assert.Contains("[sound] BGM", output.ToString().Substring(before));
    }
}
