/*
 * Tests mission mode: the paused opening with its tutorial, levels unlocked by maxLvl, the
 * 30-second countdown, hits that kill enemy parts and add time, the win and lose panels with their
 * ad, and pause, restart and menu. Each test drives the program with Run commands and reads the
 * GameManager singleton.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests : SceneTest
{
    /// <summary>
    /// Read anew on each use, so after a scene reload it gives the new manager.
    /// </summary>
    static GameManager Game => GameManager.instance;
    static Text Timer => Find("timer").GetComponent<Text>();

    [Fact]
    public void OpeningStandsStillWithTutorialOnceAndUnlockedButtons()
    {
        // With maxLvl 2 the buttons for levels 0 and 1 are enabled and the one for level 2 is not.
        PlayerPrefs.SetInt("maxLvl", 2);
        Run("click mission");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("tutor"));
        Assert.Equal(new[] { true, true, false }, Game.lvlBtn.Take(3).Select(b => b.GetComponent<Button>().interactable));
        Run("click cancel");
        Assert.Null(Find("tutor"));

        // The sandbox path starts without the tutorial and shows its own button in place of the
        // mission panel.
        Run("click menu", "click sandbox");
        Assert.Null(Find("tutor"));
        Assert.NotNull(Find("sandboxBtn"));
        Assert.Null(Find("missionPanel"));
    }

    [Fact]
    public void ContinueStartsTheLevelAndTheTimerCountsDown()
    {
        Run("click mission", "click continue");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("enemy0_0"));
        Assert.Equal(GameManager.GameMode.Duel, Game.gameMode);
        Assert.Equal("0:30", Timer.text);
        // 21 whole seconds pass by 21.5, leaving 30 − 21 = 9 on the clock, which by then shows in
        // red.
        Run("wait 21.5");
        Assert.Equal("0:09", Timer.text);
        Assert.Equal(Color.red, Timer.color);
    }

    [Fact]
    public void LevelButtonsStartOnlyUnlockedLevelsAndThreeIsBattleRoyale()
    {
        PlayerPrefs.SetInt("maxLvl", 4);
        // Level 4 is locked at maxLvl 4, so nothing loads and time stays stopped.
        Run("click mission", "level 4");
        Assert.Null(Find("level4"));
        Assert.Equal(0, Time.timeScale);
        Run("level 3");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(GameManager.GameMode.BattleRoayale, Game.gameMode);
    }

    [Fact]
    public void TimeoutKillsThePlayerAndLosesLater()
    {
        // The countdown ends at 30 seconds and the player falls apart with one death sound; the
        // lose panel and its ad come 1.5 seconds later.
        Run("click mission", "click continue", "wait 30");
        Assert.False(Find("headPlayer").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, AudioSource.enginePlayed["DeathSFX"]);
        Assert.Null(Find("losePanel"));
        Run("wait 1.5");
        Assert.NotNull(Find("losePanel"));
        Assert.Equal(1, Advertisement.engineShown["video"]);
    }

    [Fact]
    public void HardHitsKillEnemyPartsAndAddTime()
    {
        // The armR hit of 10 does not mark the head; one of 11 turns it red.
        Run("click mission", "click continue", "hit armR enemy0_0/head 10", "wait 0.6");
        Assert.Equal(Color.white, Sprite("enemy0_0/head").color);
        Run("hit armR enemy0_0/head 11");
        Assert.Equal(Color.red, Sprite("enemy0_0/head").color);
        int seconds = Game.seconds;
        Run("wait 1");
        Assert.True(Find("enemy0_0/head").GetComponent<BodyColl>().dead);
        // The death adds 12 seconds while the waited second ticks one off.
        Assert.Equal(seconds + 12 - 1, Game.seconds);
        Assert.Equal("+ 12sec", Game.addToTime.text);
        Run("wait 1");
        Assert.Equal("", Game.addToTime.text);
    }

    [Fact]
    public void BonusIsSplitAmongTheEnemiesPresent()
    {
        PlayerPrefs.SetInt("maxLvl", 4);
        // Three enemies share the 12-second bonus: 12 / 3 = 4.
        Run("click mission", "level 3", "hit armR enemy3_0/head 20", "wait 1");
        Assert.Equal("+ 4sec", Game.addToTime.text);
    }

    [Fact]
    public void DeadEnemyFallsApartWinUnlocksAndContinuePlaysTheNextLevel()
    {
        // The enemy head first strikes the player's head, so the test can check that this part
        // comes back alive and white on the next level.
        Run("click mission", "click continue", "hit enemy0_0/head headPlayer 20");
        HitAllParts("enemy0_0");
        Run("wait 1");
        Assert.False(Find("enemy0_0/head").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, AudioSource.enginePlayed["DeathSFX"]);
        Assert.Null(Find("winPanel"));
        Run("wait 2.5");
        Assert.Null(Find("enemy0_0/head"));
        Assert.NotNull(Find("winPanel"));
        Assert.Equal(1, Advertisement.engineShown["video"]);
        Assert.Equal(Color.gray, Sprite("headPlayer").color);

        Run("click continue");
        Assert.NotNull(Find("enemy1_0"));
        Assert.Equal("0:30", Timer.text);
        Assert.Equal(Color.white, Sprite("headPlayer").color);
        Assert.False(Find("headPlayer").GetComponent<BodyColl>().dead);
        // The unlock to maxLvl 1 is saved and read back by a restart.
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("maxLvl"));
    }

    [Fact]
    public void WinWaitsForTheGraceAndUnlocksOnlyUpwards()
    {
        PlayerPrefs.SetInt("maxLvl", 3);
        Run("click mission", "level 0");
        // Losing the torso ends the enemy; the panel shows between 1.4 and 1.6 seconds later, and
        // winning level 0 does not lower maxLvl 3.
        Object.Destroy(Find("enemy0_0/torso"));
        Run("wait 1.4");
        Assert.Null(Find("winPanel"));
        Run("wait 0.2");
        Assert.NotNull(Find("winPanel"));
        Assert.Equal(3, PlayerPrefs.GetInt("maxLvl"));
    }

    [Fact]
    public void WinWithOneSecondLeftContinuesWithAFreshTimer()
    {
        Run("click mission", "click continue", "wait 29.5");
        // The enemy goes with half a second left; one second into the next level the player is
        // still whole and the clock reads 0:29 in white.
        Object.Destroy(Find("enemy0_0/torso"));
        Run("wait 0.1", "click continue", "wait 1");
        Assert.True(Find("headPlayer").GetComponent<HingeJoint2D>().enabled);
        Assert.Equal("0:29", Timer.text);
        Assert.Equal(Color.white, Timer.color);
    }

    [Fact]
    public void AfterTheLastLevelTheGameSceneLoadsAgain()
    {
        // Past the last level, continue loads the game scene again with a new manager and the
        // mission panel.
        PlayerPrefs.SetInt("maxLvl", 10);
        Run("click mission");
        var first = Game;
        Run("click continue");
        Assert.NotSame(first, Game);
        Assert.NotNull(Find("missionPanel"));
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        Run("click mission", "click continue", "click pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("pausePanel"));
        Run("click resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("pausePanel"));

        var first = Game;
        // Restart gives a new manager without the tutorial; the loading screen is taken before
        // menu reloads the scene.
        Run("click restart");
        Assert.NotSame(first, Game);
        Assert.Null(Find("tutor"));
        var loading = Game.loadingScr;
        Run("click menu");
        Assert.True(loading.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
