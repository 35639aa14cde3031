/*
 * Tests the sandbox mode, the follow camera and arrow, and the online scene: kills reported to the
 * survival leaderboard, timed enemy spawns, zoom by speed, the arrow's target, and which player
 * moves and sets layers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SandboxTests : SceneTest
{
    static int Enemies => GameObject.FindGameObjectsWithTag("Enemy").Length;
    static float Rotation(string name) => Find(name).transform.rotation.eulerAngles.z;

    [Fact]
    public void SandboxKillsAreCountedAndReported()
    {
        Run("click sandbox", "click sandcont", "wait 2");
        Assert.Equal("0:03", Find("timer").GetComponent<Text>().text);
        Assert.Equal(1, Enemies);
        // The spawned copy is named enemy(Clone); its death is reported as one kill and stored as
        // killed, which a restart still reads.
        HitAllParts("enemy(Clone)");
        Run("wait 3.5");
        Assert.Equal(0, Enemies);
        Assert.Equal(1, Social.engineScores[StickWarRes.leaderboard_survival]);
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("killed"));
    }

    [Fact]
    public void OneEnemySpawnsEveryThirtySecondsUpToFour()
    {
        // One enemy at the start and one more every 30 seconds: 2 at 30 s, 4 at 90 s, and still 4
        // at 120 s where a fifth would come.
        Run("click sandbox", "click sandcont", "wait 29");
        Assert.Equal(1, Enemies);
        Run("wait 1");
        Assert.Equal(2, Enemies);
        Run("wait 90");
        Assert.Equal(4, Enemies);
    }

    [Fact]
    public void CameraFollowsTheTorsoAndZoomsOutWithSpeed()
    {
        Run("click sandbox", "click sandcont", "stick 1 0", "wait 1");
        var camera = Find("Main Camera");
        Assert.Equal(Find("torsoPlay").transform.position.x, camera.transform.position.x, 3);
        Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 6.5f, 9);
        Run("wait 6");
        Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 10.5f, 11);
        // Releasing the stick lets the zoom settle back to between 6 and 6.5 within eight seconds.
        Run("stick 0 0", "wait 8");
        Assert.InRange(camera.GetComponent<Camera>().orthographicSize, 6, 6.5f);
    }

    [Fact]
    public void ArrowPointsAtTheNearestEnemyAndStaysWithNone()
    {
        PlayerPrefs.SetInt("maxLvl", 4);
        Run("click mission", "level 3");
        Find("enemy3_2/torso").transform.position = new Vector3(0, 3, 0);
        Run("wait 0.02");
        Assert.InRange(Rotation("arrow"), 80, 100);
        // Moved to (-2, 0), this enemy becomes the target in place of the one at (0, 3), and the
        // arrow turns to about 180 degrees.
        Find("enemy3_1/torso").transform.position = new Vector3(-2, 0, 0);
        Run("wait 0.02");
        Assert.InRange(Rotation("arrow"), 170, 190);
        Assert.Equal(Rotation("arrow"), Rotation("arrowUi"));

        // With every enemy gone the arrow keeps its last angle.
        for (int k = 0; k < 3; k++) Object.Destroy(Find("enemy3_" + k + "/torso"));
        Run("wait 0.02");
        float last = Rotation("arrow");
        Run("wait 0.1");
        Assert.Equal(last, Rotation("arrow"));
    }

    [Fact]
    public void OnlyTheLocalPlayerMovesAndSetsLayersApart()
    {
        Run("click online", "stick 1 0", "wait 1");
        Assert.True(Find("player1").transform.position.x > 0);
        Assert.Equal(3, Find("player2").transform.position.x);
        Assert.True(Physics2D.GetIgnoreLayerCollision(8, 8));

        // The scene is loaded by hand so player1 can lose isLocalPlayer before the first frame;
        // then nothing sets layer 8 to ignore itself.
        Engine.Reset();
        Engine.Load(2);
        Find("player1").GetComponent<onlineignorecoll>().isLocalPlayer = false;
        Engine.Frame();
        Assert.False(Physics2D.GetIgnoreLayerCollision(8, 8));
    }
}
