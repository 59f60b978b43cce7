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
        Play.Clean();
    }
}
