/*
 * Tests the menu scene: the sound setting read from preferences at start and saved by its buttons,
 * the buttons that load the other scenes, the controls panel and the exit button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void SoundSettingIsReadOnStart()
    {
        Assert.Equal(1, AudioListener.volume);
        Assert.NotNull(Find("BtnOn"));
        Assert.Null(Find("BtnOff"));

        // A stored volume of 1 means muted: after a restart the listener is at 0 and the off
        // button shows instead of the on one.
        PlayerPrefs.SetInt("volume", 1);
        Restart();
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Find("BtnOff"));
        Assert.Null(Find("BtnOn"));
    }

    [Fact]
    public void SoundButtonsAreRememberedByTheNextStart()
    {
        Run("click offsound");
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Find("BtnOff"));
        Restart();
        Assert.Equal(0, AudioListener.volume);

        Run("click turnonsound");
        Assert.Equal(1, AudioListener.volume);
        Assert.NotNull(Find("BtnOn"));
        // Turning the sound back on stores 0.
        Assert.Equal(0, PlayerPrefs.GetInt("volume"));
    }

    [Theory]
    [InlineData("mission", 1, 1)]
    [InlineData("sandbox", 1, 0)]
    [InlineData("online", 2, 0)]
    public void ButtonsLoadTheirScene(string button, int scene, int missions)
    {
        // Taken before the click, because the click loads another scene.
        var loading = GameObject.Find("MenuManager").GetComponent<MenuManager>().loadingScr;
        Run("click " + button);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(missions, PlayerPrefs.GetInt("Missions"));
        // Mission and sandbox both go to scene 1 and show the loading screen; only mission stores
        // Missions as 1.
        Assert.Equal(scene == 1, loading.activeSelf);
    }

    [Fact]
    public void ControlsPanelOpensAndCloses()
    {
        Run("click controls");
        Assert.NotNull(Find("controlsPanel"));
        Run("click cancel");
        Assert.Null(Find("controlsPanel"));
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        Assert.True(Run("show MenuManager"));
        // Run returns false once a command ends the program.
        Assert.False(Run("click exit"));
    }
}
