/*
 * Plays endless mode, and one directly built stage, through Play's commands. It checks score,
 * stage hand-over, circle dragging, obstacle pieces, game over, record keeping, revive and a
 * launcher's firing. Each case begins with Play.Start, which resets the game's static state and
 * its saved data, and several cases call Start again for a second scenario. Times in the checks
 * add up the waits given, so a bound such as 16.5 seconds comes from 15.5 plus 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Counts the components of type T that FindObjectsOfType returns; given a name, it counts only
    /// those whose object has that name, such as "Bullet(Clone)".
    /// </summary>
    static int Count<T>(string name = null) where T : Component
    {
        return Object.FindObjectsOfType<T>().Count(c => name == null || c.name == name);
    }

    [Fact]
    public void EndlessScoresAndStagesFollowOneAnother()
    {
        Play.Start();
        // This is the stage in place before the run starts; after 26 seconds it compares equal to
        // null, so the run has replaced it.
        Stage first = GameCtrl.CurrentStage;
        Play.Do("click EndLessModeBtn", "wait 26");
        Assert.True(GameCtrl.Bo_GameStart);
        // About 26 seconds of climbing yield a score between 255 and 265, which is also shown as
        // the Score text.
        Assert.InRange(GameManager.Score, 255, 265);
        Assert.Equal(GameManager.Score.ToString(), Play.Find<Text>("Score").text);
        Assert.Equal(1, GameCtrl.StageNum);
        Assert.NotEqual("Stage0(Clone)", GameCtrl.CurrentStage.name);
        Assert.InRange(GameCtrl.CurrentStage.BG.transform.localPosition.y, -25f, -20f);
        Assert.True(first == null);
        Play.Clean();
    }

    [Fact]
    public void StagesHandOnAfterTheirHeightWithRandomIds()
    {
        Play.Start();
        Play.Do("click EndLessModeBtn", "wait 15.5");
        // The stage number goes from 0 to 1 between 15.5 and 16.5 seconds, and from 1 to 2 between
        // 26.8 and 27.4, so the second stage lasts roughly 11 seconds.
        Assert.Equal(0, GameCtrl.StageNum);
        Play.Do("wait 1");
        Assert.Equal(1, GameCtrl.StageNum);
        Play.Do("wait 10.3");
        Assert.Equal(1, GameCtrl.StageNum);
        Play.Do("wait 0.6");
        Assert.Equal(2, GameCtrl.StageNum);
        // the rest of the ids, each once, the finish stage last
        var ids = Enumerable.Range(0, 14).Select(i => GameCtrl.instance.GetRandomStageID()).ToList();
        Assert.Equal(14, ids.Distinct().Count());
        // Id 0 is not drawn again.
        Assert.DoesNotContain(0, ids);
        Assert.Equal(16, ids[13]);
        Play.Clean();
    }

    [Fact]
    public void DragMovesTheCircleWithinThePlayArea()
    {
        Play.Start();
        Circle circle = Object.FindObjectsOfType<Circle>()[0];
        // Dragging right after choosing the challenge leaves the circle at (0, -2, 0), unlike the
        // endless drag below.
        Play.Do("click ChallengeModeBtn", "drag 2 2");
        Assert.Equal(new Vector3(0, -2, 0), circle.transform.position);
        Play.Start();
        circle = Object.FindObjectsOfType<Circle>()[0];
        Play.Do("click EndLessModeBtn", "drag 1 0");
        // In endless mode the circle ends on its joint's target, near but not exactly at the
        // dragged point (1, 0).
        Assert.Equal((Vector3)circle.Tjoint.target, circle.transform.position);
        Assert.InRange(circle.transform.position.x, 1f, 1.7f);
        Assert.InRange(circle.transform.position.y, 0f, 1.3f);
        // A drag far outside the play area stops the circle at (3.6, 6.38).
        Play.Do("drag 9 9");
        Assert.Equal(new Vector3(3.6f, 6.38f, 0), circle.transform.position);
        Play.Clean();
    }

    [Fact]
    public void ObstaclesStandInPiecesThatTheCircleSweepsAway()
    {
        Play.Start();
        Play.Do("click EndLessModeBtn", "wait 1");
        GameObject parent = GameObject.Find("BlockPARENT");
        Assert.NotNull(parent.GetComponent<CheckParentNew>());
        var pieces = parent.GetComponentsInChildren<CheckChildrenNew>();
        // One second in, the obstacle stands as ten pieces whose pixels add up to 100; the
        // fracturer's share of 100 over 10 pieces leaves no remainder, so each piece holds 10.
        Assert.Equal(10, pieces.Length);
        Assert.Equal(100, pieces.Sum(p => p.GetComponent<Destructible2D.D2dDestructible>().AlphaCount));
        Play.Do("wait 10");
        // Ten seconds later the circle has swept every piece away, while the balloon stays shown
        // and the game runs on.
        Assert.Equal(0, Count<CheckChildrenNew>());
        Assert.True(Balloon.instance.Skin.enabled);
        Assert.True(GameCtrl.Bo_GameStart);
        Play.Clean();
        // pieces whose collider child sits off their pivot are swept all the same
        Play.Start();
        Play.Do("click EndLessModeBtn", "wait 1");
        foreach (CheckChildrenNew piece in Object.FindObjectsOfType<CheckChildrenNew>())
        {
            // Moves each piece's childTrans one unit below its pivot before the sweep.
            piece.childTrans.localPosition = new Vector3(0, -1, 0);
        }
        Play.Do("wait 10");
        Assert.Equal(0, Count<CheckChildrenNew>());
        Play.Clean();
    }

    [Fact]
    public void APieceReachingTheBalloonEndsTheGame()
    {
        Play.Start();
        int overs = 0;
        // Counts game-over events: after the drag to (3, -2), a piece reaches the balloon within
        // nine seconds and exactly one event fires.
        GameCtrl.GameOverEvent += () => overs++;
        Play.Do("click EndLessModeBtn", "drag 3 -2", "wait 9");
        Assert.Equal(1, overs);
        Assert.False(Balloon.instance.Skin.enabled);
        Assert.False(GameCtrl.Bo_GameStart);
        Play.Do("wait 2");
        // A death this early opens the title after two seconds instead of the revive screen, and
        // the score shown there falls between 80 and 95 and becomes the record.
        Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.Equal("游戏结束", Play.Find<Text>("GameTitle").text);
        Assert.Equal("得分：" + GameManager.Score, Play.Find<Text>("ScoreText").text);
        Assert.InRange(GameManager.Score, 80, 95);
        Assert.Equal(GameManager.Score, GameManager.ScoreRecord);
        Assert.True(Balloon.instance.Skin.enabled);
        Play.Clean();
    }

    [Fact]
    public void TheRecordStaysWhenNotBeaten()
    {
        Play.Start();
        // A preset record of 1000 beats the short run's score, so the record and its text stay at
        // 1000 and no record-breaking is flagged.
        GameManager.ScoreRecord = 1000;
        Play.Do("click EndLessModeBtn", "drag 3 -2", "wait 11");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.Equal(1000, GameManager.ScoreRecord);
        Assert.Equal("1000", Play.Find<Text>("ScoreRecord").text);
        Assert.False(TitleScene.IsRecordBreaking);
    }

    static void DiePastTheFirstStage()
    {
        // Drags only after 12 seconds and dies at about 32 seconds in all, after the stage number
        // has moved on at about 16 seconds, so the revive screen opens.
        Play.Do("click EndLessModeBtn", "wait 12", "drag 3 -2", "wait 20");
    }

    [Fact]
    public void ReviveContinuesOncePastTheFirstStage()
    {
        Play.Start();
        DiePastTheFirstStage();
        Assert.True(Play.IsOpen(SceneManager.SceneName.Revive));
        int score = GameManager.Score;
        // Continuing closes revive and resumes endless mode with the balloon shown and the score
        // rising; the next death, within 13 seconds, goes straight to the title.
        Play.Do("click ContinueBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        Assert.True(GameCtrl.Bo_GameStart);
        Assert.True(Balloon.instance.Skin.enabled);
        Assert.Equal(GameManager.LevelModeEnum.EndLessMode, GameManager.CurrentGameMode);
        Play.Do("wait 1");
        Assert.True(GameManager.Score > score);
        Play.Do("wait 13");
        Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Play.Clean();
    }

    [Fact]
    public void NoTheCountdownOrNoAdsGoToTheTitle()
    {
        Play.Start();
        DiePastTheFirstStage();
        // There are three ways out of revive: the No button, eight seconds of waiting, or ads
        // switched off before the death.
        Play.Do("click NoBtn");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        Play.Start();
        DiePastTheFirstStage();
        Assert.True(Play.IsOpen(SceneManager.SceneName.Revive));
        Play.Do("wait 8");
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        Play.Start();
        // Play.Start does not reset adOpen, so the finally block puts it back for the cases that
        // follow.
        TJCfg.adOpen = false;
        try
        {
            DiePastTheFirstStage();
            Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
            Assert.False(Play.IsOpen(SceneManager.SceneName.Revive));
        }
        finally
        {
            TJCfg.adOpen = true;
        }
        Play.Clean();
    }

    [Fact]
    public void ALauncherFiresWhileEnabled()
    {
        Play.Start();
        // Builds stage 5 directly without starting a mode; its launcher fires its first bullet
        // between 0.9 and 1.1 seconds and a second one by 3.1.
        GameCtrl.instance.CreatStage(5);
        Launcher launcher = GameCtrl.CurrentStage.GetComponentInChildren<Launcher>();
        Play.Do("wait 0.9");
        Assert.Equal(0, Count<SpriteRenderer>("Bullet(Clone)"));
        Play.Do("wait 0.2");
        Assert.Equal(1, Count<SpriteRenderer>("Bullet(Clone)"));
        Play.Do("wait 2");
        Assert.Equal(2, Count<SpriteRenderer>("Bullet(Clone)"));
        // Once disabled, the launcher adds no bullet over five more seconds.
        launcher.enabled = false;
        Play.Do("wait 5");
        Assert.Equal(2, Count<SpriteRenderer>("Bullet(Clone)"));
        Play.Clean();
    }
}
