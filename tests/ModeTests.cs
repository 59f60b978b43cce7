/*
 * Drives the game's level, crazy and challenge modes through Play's typed commands and checks the
 * screens, unlock flags, stage lists and saved progress that each one leaves behind. Each case
 * starts a fresh game with Play.Start, so static state and saved data do not carry over from one
 * case to the next. Most cases end with Play.Clean to confirm that the engine logged no exception.
 * Unlock flags are read as the strings "1" and "0", and level mode and crazy mode keep separate
 * ones.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    [Fact]
    public void AnUnlockedLevelPlaysAndPassedUnlocksTheNext()
    {
        Play.Start();
        Play.Do("click LevelModeBtn");
        // Before any play, only level 1 shows the unlock sprite, while level 2's button still
        // labels itself "2".
        Assert.Equal("unlock", Play.Find<Image>("Level1").sprite.name);
        Assert.Equal("lock", Play.Find<Image>("Level2").sprite.name);
        Assert.Equal("2", Play.Find<LevelItemClick>("Level2").LevelText.text);
        // Level 2 is locked, so clicking it keeps the selection panel open and opens no game.
        Play.Do("click Level2");
        Assert.True(Play.IsOpen(SceneManager.SceneName.SelectLevelPanel));
        Assert.False(Play.IsOpen(SceneManager.SceneName.Game));
        Play.Do("click Level1", "wait 60");
        Assert.Equal(GameManager.LevelModeEnum.LevelMode, GameManager.CurrentGameMode);
        // After 60 seconds of level 1 the pass has not yet registered; it comes within the next
        // 2.5 seconds.
        Assert.False(GameManager.HasPassLevel);
        Play.Do("wait 2.5");
        Assert.True(GameManager.HasPassLevel);
        // Passing level 1 in level mode sets only that mode's flag for level 1, and the crazy flag
        // stays "0".
        Assert.Equal("1", GameManager.GetUnlockLevel(1));
        Assert.Equal("0", GameManager.GetCrazyUnlockLevel(1));
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.Equal("下一关已经解锁", Play.Find<Text>("GameTitle").text);
        Play.Do("click LevelModeBtn");
        Assert.Equal("unlock", Play.Find<Image>("Level2").sprite.name);
        Play.Do("click LevelBackBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.SelectLevelPanel));
        Play.Clean();
    }

    [Fact]
    public void CrazyLevelsClimbFasterWithTheirOwnUnlocks()
    {
        Play.Start();
        // Crazy 2 is locked at the start, so only the click on Crazy 1 starts a game, which climbs
        // at speed 4.
        Play.Do("click CrazyModeBtn", "click Crazy2");
        Assert.False(Play.IsOpen(SceneManager.SceneName.Game));
        Play.Do("click Crazy1");
        Assert.Equal(4f, GameCtrl.RiseSpeed);
        // Here 35 seconds suffice, against more than 60 in level mode, and the pass unlocks only
        // crazy level 1.
        Play.Do("wait 35");
        Assert.True(GameManager.HasPassLevel);
        Assert.Equal("1", GameManager.GetCrazyUnlockLevel(1));
        Assert.Equal("0", GameManager.GetUnlockLevel(1));
        Assert.Equal("下一关已经解锁", Play.Find<Text>("GameTitle").text);
        Play.Do("click CrazyModeBtn");
        Assert.Equal("unlock", Play.Find<Image>("Crazy2").sprite.name);
        Play.Clean();
    }

    [Fact]
    public void AChallengeLoadsClimbsPassesAndMovesOn()
    {
        Play.Start();
        Play.Do("click ChallengeModeBtn");
        // Right after the click the loading view shows and the game has not started, yet four
        // stages are already listed, the last one Stage16(Clone).
        Assert.Contains("[Loading]", Host.Show());
        Assert.False(GameCtrl.Bo_GameStart);
        Assert.Equal(4, TitleScene.instance.levesList.Count);
        Assert.Equal("Stage16(Clone)", TitleScene.instance.levesList[3].name);
        Play.Do("wait 4");
        Assert.True(GameCtrl.Bo_GameStart);
        Assert.DoesNotContain("[Loading]", Host.Show());
        // At 4 + 30 seconds the progress slider sits near halfway between level 1 and level 2.
        Play.Do("wait 30");
        Slider slider = Play.Find<Slider>("LevelSlider");
        Assert.InRange(slider.value, 0.45f, 0.55f);
        Assert.Equal("1", Play.Find<Text>("LeftText").text);
        Assert.Equal("2", Play.Find<Text>("RightText").text);
        // Another 32 seconds, 66 in all, finish the level: the pass panel shows, the first
        // particle system plays and climbing stops.
        Play.Do("wait 32");
        Assert.True(Play.Find<Transform>("ChallengePassLevelPanel").gameObject.activeSelf);
        Assert.True(ParticleSystemControler.mInstance.Particles[0].isPlaying);
        Assert.False(GameCtrl.Bo_GameStart);
        Play.Do("wait 4.5");
        Play.Do("click HomeBtn");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        // Going home after the pass leaves the saved selected level at 1, and the title's level
        // widget agrees.
        Assert.Equal(1, GameManager.GetCurrentSelectLevelIndexPrefs());
        Assert.Equal(1, TitleScene.instance.levelActiveUI.lastlevel);
        Play.Clean();
    }

    [Fact]
    public void GoingHomeKeepsTheLevelAndPastTheLastIsAllPassed()
    {
        Play.Start();
        Play.Do("click ChallengeModeBtn", "wait 5");
        // Going home in the middle of a level keeps the saved index at 0.
        GameScene.instance.GoBackHomeBtn();
        Play.Do("wait 0.5");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.Equal(0, GameManager.GetCurrentSelectLevelIndexPrefs());
        Assert.Equal(0, LevelsConfig.CurrentLevelIndex);
        // An index of 5, set directly, lies past the last level, so the challenge shows the
        // all-passed panel and nothing rises.
        GameManager.SetCurrentSelectLevelIndexPrefs(5);
        Play.Do("click ChallengeModeBtn");
        Assert.True(GameScene.instance.ChallengePassAllLevelPanel.activeSelf);
        Assert.Equal(0f, GameCtrl.RiseSpeed);
        Play.Clean();
    }

    [Fact]
    public void AChallengeReviveReloadsTheStagesLeft()
    {
        Play.Start();
        // Dragging at 13 seconds and then waiting 19 more leads to a death with progress between
        // 55 and 62.
        Play.Do("click ChallengeModeBtn", "wait 13", "drag 3 -2", "wait 19");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Revive));
        Stage died = GameCtrl.CurrentStage;
        Assert.InRange(GameManager.LevelProgress, 55f, 62f);
        // Continuing reloads the stages left: there are four again, the first one is current, the
        // stage the player died on compares equal to null, and progress drops back to about 35.
        Play.Do("click ContinueBtn");
        Assert.Equal(4, TitleScene.instance.levesList.Count);
        Assert.Same(TitleScene.instance.levesList[0], GameCtrl.CurrentStage);
        Assert.True(died == null);
        Assert.InRange(GameManager.LevelProgress, 35f, 36f);
        Assert.True(GameCtrl.Bo_GameStart);
        Play.Clean();
    }

    [Fact]
    public void LevelsConfigHandsOutEachLevelsStagesThenMinusOneAndMinusThree()
    {
        Play.Start();
        LevelsConfig config = LevelsConfig.mInstance;
        // After an index reset, level 0 gives stages 3, 7, 12 and 5 in turn, then -1 once they run
        // out; ResetLevel starts the same list again.
        config.ResetLevelIndex();
        Assert.Equal(new[] { 3, 7, 12, 5, -1 }, new[] { config.GetLevel(0), config.GetLevel(0), config.GetLevel(0), config.GetLevel(0), config.GetLevel(0) });
        config.ResetLevel();
        Assert.Equal(3, config.GetLevel(0));
        // Level 5 gives -3, and level 9 counts four stages.
        Assert.Equal(-3, config.GetLevel(5));
        Assert.Equal(4, config.GetSelectLevelLength(9));
        // Level 0 is unlocked in both modes from the start, and SetUnlockLevel changes only the
        // level-mode flag.
        Assert.Equal("1", GameManager.GetUnlockLevel(0));
        Assert.Equal("1", GameManager.GetCrazyUnlockLevel(0));
        GameManager.SetUnlockLevel(3);
        Assert.Equal("1", GameManager.GetUnlockLevel(3));
        Assert.Equal("0", GameManager.GetCrazyUnlockLevel(3));
    }
}
