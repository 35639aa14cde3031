/*
 * Tests the player's ragdoll and the enemies: stick movement, the hit strengths that sound, mark
 * and slow time, the rewarded video on the first full death, the die button, play without
 * internet, chase and retreat, battle-royale hits, and the game scene's layer setting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RagdollTests : SceneTest
{
    // In the order FindGameObjectsWithTag("parts") gives them; HealPlayer heals the first five.
    static readonly string[] playerParts = { "torsoPlay", "headPlayer", "armL", "armR", "legL", "legR" };
    static bool Dead(string path) => Find(path).GetComponent<BodyColl>().dead;
    static float EnemyDistance() => Vector3.Distance(Find("enemy0_0/torso").transform.position, Find("Player").transform.position);

    /// <summary>
    /// The enemy head hits each of the first parts with 20, and the wait lets those parts die.
    /// </summary>
    static void KillPlayer(int parts = 6)
    {
        foreach (var part in playerParts.Take(parts)) Run("hit enemy0_0/head " + part + " 20");
        Run("wait 1.2");
    }

    [Fact]
    public void StickPushesTheWholeRagdoll()
    {
        // Pushing right for a second moves all parts together: the head passes 10 units a second,
        // matches legR's velocity and stays over the torso.
        Run("click mission", "click continue", "stick 1 0", "wait 1");
        var head = Find("headPlayer").GetComponent<Rigidbody2D>();
        Assert.True(head.velocity.x > 10);
        Assert.Equal(head.velocity, Find("legR").GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Find("torsoPlay").transform.position.x, head.transform.position.x, 3);
    }

    [Fact]
    public void EnemyHitsHurtThePlayerAboveTenFifteenAndTwentyFive()
    {
        // The hit of 10 plays nothing and 12 plays the punch but leaves the arm white; 20 turns it
        // red without slowing time.
        Run("click mission", "click continue", "hit enemy0_0/head armL 10", "hit enemy0_0/head armL 12");
        Assert.Equal(1, AudioSource.enginePlayed["PunchSFX"]);
        Assert.Equal(Color.white, Sprite("armL").color);
        Run("hit enemy0_0/head armR 20");
        Assert.Equal(Color.red, Sprite("armR").color);
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.6");
        Assert.True(Dead("armR"));

        // Above 25, time and the punch's pitch drop to half for between 1.4 and 1.6 seconds of
        // waiting.
        Run("hit enemy0_0/head legL 30");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.5f, Find("PunchSFX").GetComponent<AudioSource>().pitch);
        Run("wait 1.4");
        Assert.Equal(0.5f, Time.timeScale);
        Run("wait 0.2");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FirstFullDeathOffersTheRewardedVideoOnce()
    {
        Run("click mission", "click continue");
        KillPlayer();
        Assert.NotNull(Find("rewardVideoPanel"));
        Assert.Equal(0, Time.timeScale);
        // After the video five of the six parts are alive and white, the panel is gone and time
        // runs again.
        Run("click reward");
        Assert.Equal(1, Advertisement.engineShown["rewardedVideo"]);
        Assert.Equal(5, playerParts.Count(p => !Dead(p) && Sprite(p).color == Color.white));
        Assert.Null(Find("rewardVideoPanel"));
        Assert.Equal(1, Time.timeScale);

        // Killing the five revived parts ends the player at once, with no second offer.
        KillPlayer(5);
        Assert.Null(Find("rewardVideoPanel"));
        Assert.False(Find("headPlayer").GetComponent<HingeJoint2D>().enabled);
    }

    [Fact]
    public void DieFallsApartAndLosesOnce()
    {
        Run("click mission", "click continue");
        KillPlayer();
        // The die button breaks the ragdoll; after 1.5 seconds the lose panel shows, with one
        // death sound and one ad.
        Run("click die", "wait 1.5");
        Assert.False(Find("headPlayer").GetComponent<HingeJoint2D>().enabled);
        Assert.NotNull(Find("losePanel"));
        Assert.Equal(1, AudioSource.enginePlayed["DeathSFX"]);
        Assert.Equal(1, Advertisement.engineShown["video"]);

        // A lost mission stays lost: the timer runs out and the enemy dies, with no second death or win.
        Run("wait 30");
        HitAllParts("enemy0_0");
        Run("wait 3");
        Assert.Null(Find("winPanel"));
        Assert.Equal(1, Advertisement.engineShown["video"]);
        Assert.Equal(0, PlayerPrefs.GetInt("maxLvl"));
    }

    [Fact]
    public void WithoutInternetAFullDeathDiesAtOnce()
    {
        Run("internet off", "click mission", "click continue");
        KillPlayer();
        Assert.Null(Find("rewardVideoPanel"));
        Assert.Equal(1, AudioSource.enginePlayed["DeathSFX"]);
    }

    [Fact]
    public void EnemyChasesThenRetreats()
    {
        Run("click mission", "click continue");
        float start = EnemyDistance();
        Run("wait 1.5");
        float near = EnemyDistance();
        Assert.True(near < start);
        // Attack turns to retreat after 2 to 4 seconds.
        for (int i = 0; i < 50 && EnemyDistance() < near + 1; i++) Run("wait 0.1");
        // The loop gives up after 50 × 0.1 = 5 seconds, so this fails if the enemy has not backed
        // off a unit by then.
        Assert.True(EnemyDistance() > near + 1);
    }

    [Fact]
    public void BattleRoyaleEnemiesHurtEachOtherButNotThemselves()
    {
        PlayerPrefs.SetInt("maxLvl", 4);
        // One enemy's head hitting another's marks both heads, while an enemy's arm hitting its
        // own other arm leaves armL white.
        Run("click mission", "level 3", "hit enemy3_0/head enemy3_1/head 20", "hit enemy3_0/armL enemy3_0/armR 20");
        Assert.Equal(Color.red, Sprite("enemy3_0/head").color);
        Assert.Equal(Color.red, Sprite("enemy3_1/head").color);
        Assert.Equal(Color.white, Sprite("enemy3_0/armL").color);
    }

    [Fact]
    public void GameSceneSetsPlayerLayerCollisionsApart()
    {
        // Layer 8 collides with itself in the menu and is set to ignore itself once the game scene
        // loads.
        Assert.False(Physics2D.GetIgnoreLayerCollision(8, 8));
        Run("click mission");
        Assert.True(Physics2D.GetIgnoreLayerCollision(8, 8));
    }
}
