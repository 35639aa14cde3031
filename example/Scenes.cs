// Unity's part: the three scenes of the build, made in code with Unity's calls where Unity would
// load scene files. 0 is the menu, 1 the game (missions and sandbox), 2 the online scene.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

static class Scenes
{
    /// <summary>
    /// The array position is the build index that Engine.Load(index) calls, so the order Menu,
    /// Game, Online must hold.
    /// </summary>
    internal static void Register() => Engine.scenes = new System.Action[] { Menu, Game, Online };

    /// <summary>
    /// Builders run inside Engine.Load while Engine.building is set, so SetActive here only records
    /// the flag; Load then wakes the active roots, and an inactive object stays silent until
    /// something activates it.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    static void Menu()
    {
        // The name matters: the host's click command finds "MenuManager" by name.
        var menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.loadingScr = Make("loadingScr", null, false);
        menu.BtnOn = Make("BtnOn");
        menu.BtnOff = Make("BtnOff");
        menu.controlsPanel = Make("controlsPanel", null, false);
    }

    static void Game()
    {
        var game = Make("GameManager").AddComponent<GameManager>();
        Make("AdManager").AddComponent<AdManager>();
        game.missionPanel = Make("missionPanel", null, false);
        game.winPanel = Make("winPanel", null, false);
        game.losePanel = Make("losePanel", null, false);
        game.loadingScr = Make("loadingScr", null, false);
        game.pausePanel = Make("pausePanel", null, false);
        game.sandboxBtn = Make("sandboxBtn", null, false);
        game.tutor = Make("tutor", null, false);
        game.rewardVideoPanel = Make("rewardVideoPanel", null, false);
        game.timer = Make("timer").AddComponent<Text>();
        game.addToTime = Make("addToTime").AddComponent<Text>();
        game.adLoadingTxt = Make("adLoadingTxt").AddComponent<Text>();
        foreach (var sound in new[] { "PunchSFX", "music", "DeathSFX" }) Make(sound).AddComponent<AudioSource>();

        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 6;
        camera.AddComponent<CamFollow>();
        Make("ignoreColl").AddComponent<IgnoreColl>();

        // The head is found by name, which works during building because it is an active root;
        // enemy heads are named "head", so "headPlayer" stays unique.
        var torso = Body("headPlayer", "torsoPlay", null, new Vector3(0, 0, 0), true);
        GameObject.Find("headPlayer").AddComponent<Ragdoll>().torso = torso;
        // As a child of the torso, the arrow's world position follows the torso's.
        Make("arrow", torso.transform).AddComponent<ArrowHelper>();
        Make("arrowUi").AddComponent<ArrowUi>();

        game.lvlBtn = new GameObject[10];
        game.levels = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            game.lvlBtn[i] = Make("lvlBtn" + i, game.missionPanel.transform);
            // Every level button starts locked, so the level command refuses it until something
            // makes it interactable.
            game.lvlBtn[i].AddComponent<Button>().interactable = false;
            // Level roots are inactive, so their enemies get no messages until the level is shown.
            game.levels[i] = Make("level" + i, null, false);
            // Levels 3, 7 and 9 are battle royale, with three enemies.
            int enemies = i == 3 || i == 7 || i == 9 ? 3 : 1;
            for (int k = 0; k < enemies; k++)
                Enemy("enemy" + i + "_" + k, game.levels[i].transform, new Vector3(k == 1 ? -8 : k == 2 ? 0 : 8, k == 2 ? 8 : 0, 0));
        }
        game.enemyAI = Enemy("enemy", null, new Vector3(0, 0, 0));
        // Marking it a prefab before Load's wake loop keeps it from waking or getting messages,
        // since activeInHierarchy is false for prefabs; Instantiate copies it and wakes the copy.
        Engine.MakePrefab(game.enemyAI);
    }

    static GameObject Enemy(string name, Transform parent, Vector3 at)
    {
        var root = Make(name, parent);
        var torso = Body("head", "torso", root.transform, at, false);
        torso.AddComponent<RaggyAI>();
        return root;
    }

    /// <summary>A ragdoll of six parts, each joined to the torso, which holds the "Player" or "Enemy" marker; returns the torso.</summary>
    static GameObject Body(string head, string torsoName, Transform parent, Vector3 at, bool player)
    {
        // Index 0 must be the torso, since each later part's hinge joins the torso's Rigidbody2D;
        // the offsets put the head 1.5 above, the arms 1 aside and 0.5 up, and the legs 0.5 aside
        // and 1.5 down.
        string[] names = { torsoName, head, "armL", "armR", "legL", "legR" };
        Vector3[] offsets = { new Vector3(0, 0, 0), new Vector3(0, 1.5f, 0), new Vector3(-1, 0.5f, 0),
            new Vector3(1, 0.5f, 0), new Vector3(-0.5f, -1.5f, 0), new Vector3(0.5f, -1.5f, 0) };
        GameObject torso = null;
        for (int i = 0; i < names.Length; i++)
        {
            var part = Make(names[i], parent);
            part.transform.position = at + offsets[i];
            part.tag = player ? "parts" : "enparts";
            // Player parts sit on layer 8 and enemy parts on 0; Engine.Collide skips any pair
            // whose layers Physics2D is told to ignore.
            part.layer = player ? 8 : 0;
            part.AddComponent<Rigidbody2D>().drag = 1;
            part.AddComponent<SpriteRenderer>();
            part.AddComponent<BodyColl>().Player = player;
            if (i == 0) torso = part;
            else part.AddComponent<HingeJoint2D>().connectedBody = torso.GetComponent<Rigidbody2D>();
        }
        // The marker is a child of the torso at the torso's own point, so it moves with it; its
        // tag equals its name, "Player" or "Enemy", for tag searches.
        var marker = Make(player ? "Player" : "Enemy", torso.transform);
        marker.transform.position = at;
        marker.tag = marker.name;
        return torso;
    }

    static void Online()
    {
        for (int i = 1; i <= 2; i++)
        {
            var player = Make("player" + i);
            player.transform.position = new Vector3(i == 1 ? -3 : 3, 0, 0);
            player.layer = 8;
            player.AddComponent<Rigidbody2D>().drag = 1;
            // The host makes player1 the local player.
            player.AddComponent<raggyonline>().isLocalPlayer = i == 1;
            player.AddComponent<onlineignorecoll>().isLocalPlayer = i == 1;
        }
    }
}
