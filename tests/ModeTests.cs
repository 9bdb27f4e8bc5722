/*
 * Checks the two extra battle modes opened from the bottom bar, each entered after closing the
 * sign-in plane and the mode's preview. H_BALL covers the map's star marks and 60 balls, gift
 * scores that pay once and then close the treasure, its reopening time, and the result panel. LOOP
 * covers rows built from the loop tables and a row added each round.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests : BattleHarness
{
    void OpenMode(string button, string panel)
    {
        Start();
        Click("Canvas/UIMain/SignInPlane/CloseButton");
        Click("Canvas/UIMain/BottonPlane/BG/" + button);
        Click("Canvas/" + panel + "/Preview/OK");
    }

    [Fact]
    public void HBallLoadsAnHMapWithItsThresholdsAnd60Balls()
    {
        OpenMode("H_BALL", "UIH_Battle");
        Assert.Equal(GameModel.H_Battle, mGameData.mGameModel);
        // Either of two star-mark triples is accepted.
        Assert.Contains((mGameData.oneStar, mGameData.twoStar, mGameData.threeStar), new[] { (15, 25, 36), (25, 40, 54) });
        Assert.Equal(60, Balls().Length);
        Assert.NotEmpty(Chunks());
        Assert.Equal(new[] { "10", "20", "30" }, new[] { 1, 2, 3 }.Select(i => Text("Canvas/UIH_Battle/Gift/Gift" + i)));
    }

    [Fact]
    public void ReachingTheGiftScoresGrantsTheirItemsOnceAndClosesTheTreasure()
    {
        OpenMode("H_BALL", "UIH_Battle");
        // The score is set by hand and the panel gets 0.1 seconds to react. A score of 15 passes
        // the first gift mark of 10 and pays one of prop 0, but the treasure stays open.
        mGameData.CurrentScore = 15;
        Wait(0.1f);
        Assert.Equal(1, mGameData.DBPropNums["0"]);
        Assert.Equal("OK", Text("Canvas/UIH_Battle/Gift/Gift1"));
        Assert.False(mGameData.isAward);

        mGameData.CurrentScore = 30;
        Wait(0.1f);
        // At 30 every mark is passed, so the treasure is marked awarded and closes. A later score
        // of 300 pays nothing more, and the flag is saved.
        Assert.Equal(new[] { 1, 2, 1, 2, 2 }, mGameData.DBPropNums.Values.ToArray());
        Assert.True(mGameData.isAward);
        Assert.False(Active("Canvas/UIH_Battle/Gift"));
        Assert.False(Active("Canvas/UIMain/BottonPlane/BG/H_BALL/H_Ball_glow"));
        mGameData.CurrentScore = 300;
        Wait(0.1f);
        Assert.Equal(new[] { 1, 2, 1, 2, 2 }, mGameData.DBPropNums.Values.ToArray());
        Assert.Contains("\"isAward\":true", PlayerPrefs.GetString("PlayerData"));
    }

    [Fact]
    public void InitTimeOpensTheTreasureAgainOnceItsTimeHasPassed()
    {
        Start();
        DateTime soon = DateTime.Now.AddMinutes(90);
        (mGameData.isAward, mGameData.OpenGiftTimeDay, mGameData.OpenGiftTimeHour, mGameData.OpenGiftTimerMinute) = (true, soon.Day, soon.Hour, soon.Minute);
        PanelManager.instance.uIH_Battle.InitTime();
        Assert.True(mGameData.isAward);
        Assert.InRange(mGameData.remainHour * 60 + mGameData.remainMinute, 88, 90);

        DateTime past = DateTime.Now.AddMinutes(-5);
        (mGameData.OpenGiftTimeDay, mGameData.OpenGiftTimeHour, mGameData.OpenGiftTimerMinute) = (past.Day, past.Hour, past.Minute);
        PanelManager.instance.uIH_Battle.InitTime();
        Assert.False(mGameData.isAward);
        Restart();
        Assert.False(mGameData.isAward);
        Assert.True(Active("Canvas/UIMain/BottonPlane/BG/H_BALL/H_Ball_glow"));
    }

    [Fact]
    public void ClearingAnHMapOpensItsResultPanel()
    {
        OpenMode("H_BALL", "UIH_Battle");
        // Up to ten shots are fired, stopping as soon as the battle has ended.
        foreach (int x in new[] { 300, 800, 500, 620, 380, 700, 450, 560, 250, 850 })
        {
            if (!mGameData.OnBattle) break;
            Shoot(x, 1700);
        }
        Assert.True(Active("Canvas/UIH_BattleResult"));
        Assert.Equal(mGameData.CurrentScore.ToString(), Text("Canvas/UIH_BattleResult/Score"));
        Assert.Equal("Treasure run over", Text("Canvas/UIH_BattleResult/Title"));
        Click("Canvas/UIH_BattleResult/Home");
        Assert.True(Active("Canvas/UIMain"));
        Assert.False(Active("Canvas/UIH_Battle"));
    }

    [Fact]
    public void LoopBuildsRowsFromTheTablesAndANewRowComesEachRound()
    {
        OpenMode("LOOP", "UILoopBattle");
        // Loop mode starts with three rows, and each block's score is 2, 4 or 6.
        Assert.Equal(3, Map.BaseColliders.Select(c => c.transform.localPosition.y).Distinct().Count());
        Assert.All(Chunks(), c => Assert.Contains(c.TotalScore, new[] { 2, 4, 6 }));
        int before = Map.BaseColliders.Count;
        Shoot(300, 1700);
        // After a round, a new row stands at 12.35 after starting above 12.3, and the standing
        // rows grow from 3 to 4.
        Assert.Contains(Map.BaseColliders, c => Math.Abs(c.transform.localPosition.y - 12.35f) < 0.01f && c.startLocalPosition.y > 12.3f);
        Assert.True(Map.BaseColliders.Count > before);
        Assert.Equal(4, Map.BaseColliders.Where(c => !c.isDestory).Select(c => Math.Round(c.transform.localPosition.y, 2)).Distinct().Count());
        Assert.True(mGameData.OnBattle);
    }
}
