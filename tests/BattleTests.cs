/*
 * Plays levels from the main screen with the seeded random source that BattleHarness sets. It
 * checks building level 1, a shot's hits and where the balls gather, the plus-one prop, a cleared
 * level's stars and gems, the next level, the revive offer after a loss, and the pause menu's
 * restart and video bonus. Shoot aims at a screen point and runs frames until the round ends, so
 * the fixed aims below give repeatable results only with that seed and this level data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BattleTests : BattleHarness
{
    const string Settlement = "Canvas/UISettlement/";

    /// <summary>
    /// Saved stars of 3, 1 and 0 for levels 1 to 3 open the list up to level 3, which the revive
    /// tests play. Call it before Start so the profile is read with these stars.
    /// </summary>
    void OpenAllLevels()
    {
        PlayerPrefs.SetString("JdataStar", "{\"1\":{\"ID\":1,\"ScoreStar\":3},\"2\":{\"ID\":2,\"ScoreStar\":1},\"3\":{\"ID\":3,\"ScoreStar\":0}}");
    }

    [Fact]
    public void StartingALevelBuildsItsBlocksAndBalls()
    {
        Start();
        PlayLevel(1);
        Assert.Equal(8, Chunks().Length);
        Assert.Single(Map.BaseColliders.OfType<AdditionCollider>());
        Assert.Single(Chunks(), c => c.isDiamond);
        // The single block at local height 13 or more starts inactive and waits above the board
        // until the rows move down.
        Assert.False(Chunks().Single(c => c.transform.localPosition.y >= 13f).gameObject.activeSelf);
        Assert.Equal((5, 12, 16), (mGameData.oneStar, mGameData.twoStar, mGameData.threeStar));
        Assert.Equal(20, Balls().Length);
        // All 20 balls start together at x 2.6, and the shot test expects them to leave that
        // point.
        Assert.All(Balls(), b => Assert.True(b.transform.position == new Vector3(2.6f, 0.75f, 0f)));
        Assert.Equal("x20", Text("Canvas/UIBattle/BallCount"));
        Assert.True(mGameData.OnBattle);
    }

    [Theory]
    [InlineData(CollisionControllerTest.CollisionType.OldType)]
    [InlineData(CollisionControllerTest.CollisionType.NewType)]
    public void AShotHitsBlocksAndTheBallsGatherWhereTheFirstLanded(CollisionControllerTest.CollisionType type)
    {
        Start();
        // The same shot is checked under both collision types.
        GameController._instance._CollisionController._CollisionType = type;
        PlayLevel(1);
        int before = Chunks().Sum(c => c.isDestory ? 0 : 1);
        Shoot(300, 1700);
        Assert.True(mGameData.CurrentScore > 0);
        Assert.Equal(mGameData.CurrentScore.ToString(), Text("Canvas/UIBattle/Score"));
        Assert.True(Chunks().Count(c => !c.isDestory) < before);
        // The first ball to land sets dropPoint, and every ball then sits there at the same height
        // of 0.75.
        Assert.NotEqual(2.6f, mGameData.dropPoint.x);
        Assert.All(Balls(), b => Assert.True(b.transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0f)));
        // One row lower: the block that waited above the board has come into view.
        ChunkCollider top = Chunks().Single(c => c.startLocalPosition.y >= 13f);
        Assert.Equal(top.startLocalPosition.y - LevelBuilder.CellSize, top.transform.localPosition.y, 3);
        Assert.True(top.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlusOnePropAddsABall()
    {
        Start();
        PlayLevel(1);
        // This aim passes through the plus-one prop. ballNum goes from 20 to 21, the new ball
        // joins the others at the drop point, and the prop is hidden.
        Shoot(406, 1584);
        Assert.Equal(21, Map.shootGun.ballNum);
        Assert.Equal(21, Balls().Length);
        Assert.All(Balls(), b => Assert.True(b.transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0f), b.transform.position + " " + mGameData.dropPoint));
        Assert.False(Map.BaseColliders.OfType<AdditionCollider>().Single().gameObject.activeSelf);
    }

    [Fact]
    public void ClearingALevelShowsItsStarsAndOpensTheNext()
    {
        Start();
        PlayLevel(1);
        foreach (int x in new[] { 300, 800, 500 }) Shoot(x, 1700);
        Assert.True(Active(Settlement + "SuccessPlane"));
        Assert.Equal(13, mGameData.CurrentScore);
        Wait(1.5f);
        // A final score of 13 passes the two-star mark of 12 but not the three-star mark of 16, so
        // Star2 shows and Star3 does not. The stars are checked after 1.5 seconds of play time.
        Assert.True(Active(Settlement + "SuccessPlane/Star2"));
        Assert.False(Active(Settlement + "SuccessPlane/Star3"));
        // Gems rise from the first start's 100 to 101.
        Assert.Equal(101, mGameData.CurrentGems);

        Click(Settlement + "SuccessPlane/Home");
        Assert.True(Active("Canvas/UIMain"));
        Assert.False(Active("Canvas/UIBattle"));
        Assert.True(Active(Levels + "LevelItems(Clone)[0]/BG/UnLock/Star2"));
        Assert.Equal("2", Text("Canvas/UIMain/TopPlane/BG/TotalStar/Text"));
        Assert.Equal("101", Text("Canvas/UIMain/TopPlane/BG/Used/Text"));
        Assert.True(Active(Levels + "LevelItems(Clone)[1]/BG/UnLock"));
        Assert.Empty(Map.BaseColliders);
    }

    [Fact]
    public void NextLevelPlaysTheNextLevel()
    {
        Start();
        PlayLevel(1);
        foreach (int x in new[] { 300, 800, 500 }) Shoot(x, 1700);
        Click(Settlement + "SuccessPlane/NextLevel");
        Assert.Equal(2, mGameData.currentLevel);
        Assert.Single(Chunks().OfType<FixationSwitchCollider>());
        Assert.Equal(60, Map.shootGun.ballNum);
        Assert.True(Active("Canvas/UIBattle/Preview"));
        Assert.False(Active(Settlement.TrimEnd('/')));
    }

    [Theory]
    [InlineData(ShowResult.Finished, true)]
    [InlineData(ShowResult.Skipped, true)]
    [InlineData(ShowResult.Finished, false)]
    public void ABlockAtTheBottomOffersARevive(ShowResult video, bool ready)
    {
        OpenAllLevels();
        Start();
        PlayLevel(3);
        Shoot(300, 1700);
        Shoot(800, 1700);
        Assert.True(Map._IsDie);
        Assert.True(Active(Settlement + "Reborn"));
        // These set the next video's result and whether a video is ready. Only Finished with a
        // ready video continues the battle.
        Advertisement.NextResult = video;
        Advertisement.Ready = ready;
        Click(Settlement + "Reborn/BG/ContinueButton");
        Assert.False(Active(Settlement + "Reborn"));
        // CountReborn is 0 right after the click in all three cases and 1 after a confirmed
        // restart.
        Assert.Equal(0, Map.CountReborn);
        if (video == ShowResult.Finished && ready)
        {
            Assert.False(Active(Settlement.TrimEnd('/')));
            Assert.True(mGameData.OnBattle);
            // A revive leaves no standing block below BottomRowY plus 0.1.
            Assert.DoesNotContain(Chunks(), c => !c.isDestory && c.transform.localPosition.y < LevelBuilder.BottomRowY + 0.1f);
        }
        else
        {
            Assert.True(Active(Settlement + "FailPlane"));
            Click(Settlement + "FailPlane/ReStart");
            Click(Settlement + "dialog/BG/Sure");
            Assert.True(Active("Canvas/UIBattle/Preview"));
            Assert.Equal(1, Map.CountReborn);
        }
    }

    [Fact]
    public void RejectingTheReviveShowsTheFailPlane()
    {
        OpenAllLevels();
        Start();
        PlayLevel(3);
        Shoot(300, 1700);
        Shoot(800, 1700);
        Click(Settlement + "Reborn/BG/RejectButton");
        Assert.True(Active(Settlement + "FailPlane"));
        Click(Settlement + "FailPlane/Home");
        Click(Settlement + "dialog/BG/Sure");
        Assert.True(Active("Canvas/UIMain"));
        Assert.False(Active(Settlement.TrimEnd('/')));
    }

    [Fact]
    public void PauseRestartGivesBackEveryBlock()
    {
        Start();
        PlayLevel(1);
        Shoot(300, 1700);
        Click("Canvas/UIBattle/Pause");
        Assert.Equal(0f, Time.timeScale);
        Click("Canvas/UISetting/BtnReStart");
        // Cancel in the confirm dialog keeps the pause menu open. Only Sure restarts and sets the
        // time scale back to 1.
        Click(Settlement + "dialog/BG/Cancel");
        Assert.True(Active("Canvas/UISetting"));
        Click("Canvas/UISetting/BtnReStart");
        Click(Settlement + "dialog/BG/Sure");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, mGameData.CurrentScore);
        Assert.All(Chunks(), c => Assert.False(c.isDestory));
        Assert.All(Chunks(), c => Assert.Equal(c.startLocalPosition.y, c.transform.localPosition.y));
        // Of the 8 blocks, 7 are active again: the one above the board is hidden, as at the start.
        Assert.Equal(7, Chunks().Count(c => c.gameObject.activeSelf));
        Assert.Equal(20, Balls().Length);
    }

    [Fact]
    public void PauseVideoAddsBonusBallsOnContinue()
    {
        Start();
        PlayLevel(1);
        Click("Canvas/UIBattle/Pause");
        Assert.False(mGameData.OnBattle);
        Click("Canvas/UISetting/ViedioPBall");
        Click("Canvas/UISetting/BtnContinue");
        Assert.True(mGameData.OnBattle);
        // The 20 balls plus 5 from the pause video give 25 once the battle continues.
        Assert.Equal(25, Map.shootGun.ballNum);
        Assert.False(Active("Canvas/UISetting"));
    }
}
