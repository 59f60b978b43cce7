/*
 * Boots the game and checks the title screen's first-run state, the music and its toggle, the
 * explanation panel, label language, the share event and quitting on Escape. Host.Show gives a
 * text view of the screen, which the tests search for scene tags and "path: label" lines.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensTheTitleWithMusicAndFirstRunData()
    {
        Play.Start();
        Assert.True(Play.IsOpen(SceneManager.SceneName.Title));
        Assert.Contains("[Title]", Host.Show());
        Assert.Contains("无尽模式", Host.Show());
        Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
        Assert.True(PlayerPrefs.HasKey("BalloonSkin0"));
        Assert.True(PlayerPrefs.GetInt("DailyInit") > 0);
        // the scene loaded again: the music plays on the new AudioManager
        Host.Start();
        Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Play.Clean();
    }
}

public class TitleTests
{
    [Fact]
    public void MusicSwitchesOnTitleAndInGame()
    {
        Play.Start();
        AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
        // Muting sets the volume to zero and swaps the button sprite, and the same toggle in the
        // game scene restores both.
        Play.Do("click BgmBtn");
        Assert.False(AudioManager.MusicSwitch);
        Assert.Equal(0f, music.volume);
        Assert.Equal("bgm1", Play.Find<UnityEngine.UI.Image>("BgmBtn").sprite.name);
        Play.Do("click EndLessModeBtn", "click BgmBtn");
        Assert.True(AudioManager.MusicSwitch);
        Assert.Equal(1f, music.volume);
        Assert.Equal("bgm0", GameScene.instance.transform.Find("BgmBtn").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Play.Clean();
    }

    [Fact]
    public void TheExplanationOpensAndCloses()
    {
        Play.Start();
        Play.Do("click ExplanationBtn");
        Assert.Contains("[Explanation]", Host.Show());
        Play.Do("click ExplanationCloseBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.Explanation));
        Play.Clean();
    }

    [Fact]
    public void LabelsFollowTheSystemLanguage()
    {
        // The language is set before Play.Start and restored in finally, so later starts in this
        // test and in other tests get the Chinese labels checked below.
        Application.systemLanguage = SystemLanguage.English;
        try
        {
            Play.Start();
            Assert.Equal(LanguageManager.LanguageType.英语, LanguageManager.Type);
            Assert.Contains("EndLessModeBtn/Text: Endless Mode", Host.Show());
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.Unknown;
        }
        Play.Start();
        Assert.Contains("EndLessModeBtn/Text: 无尽模式", Host.Show());
        Play.Clean();
    }

    [Fact]
    public void ShareReportsLinkMenu()
    {
        Play.Start();
        // An endless game is played with a drag and an 11-second wait before the share button is
        // clicked, and only the last recorded event is checked.
        Play.Do("click EndLessModeBtn", "drag 3 -2", "wait 11", "click ShareGameBtn");
        Assert.Equal("link_menu", TJSDKBase.Instance.Events[TJSDKBase.Instance.Events.Count - 1]);
        Play.Clean();
    }

    [Fact]
    public void EscapeQuits()
    {
        Play.Start();
        // Host.Do returns false for Escape, and the engine loop records a quit request.
        Assert.False(Host.Do("key Escape"));
        Assert.True(EngineLoop.QuitRequested);
    }
}
