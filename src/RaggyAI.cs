/*
 * Controls one enemy ragdoll from its torso. It gathers the sibling parts under its parent, steers
 * the torso toward or away from a target with MovePosition, and checks for dead parts every half
 * second. In duels the target is always the player; in battle royale a random draw every 5 to 10 s
 * picks either the player or a random other enemy. Newly dead parts add bonus seconds to
 * GameManager's mission timer, and when all parts are dead the body is removed, a sandbox kill is
 * counted and the total is reported to the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class RaggyAI : MonoBehaviour
{

    Transform Player;
    Vector3 pos;
    GameObject target;
    Rigidbody2D myrb;
    int deadPartsCounter;
    public int maxdeadparts;

    GameObject[] allParts;
    GameObject[] enemyAIs;
    int i;
    int randtarget;
    int me;

    bool once;

    bool attack = true;
    public bool alive = true;

    public int strenght = 10;

    
    private void OnEnable()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;

        // This first pass only counts the parent's children so that allParts can be sized.
        foreach (Transform item in transform.parent)
        {
            i++;
        }

        allParts = new GameObject[i];
        i = 0;

        foreach (Transform item in transform.parent)
        {
            allParts[i] = item.gameObject;
            i++;
        }

        myrb = GetComponent<Rigidbody2D>();
        StartCoroutine(Retarget());
        StartCoroutine(ToggleAttack());
        StartCoroutine(DeadOrAlive());

        FindRoayalEnemies();
        
    }

    void FindRoayalEnemies()
    {
        enemyAIs = null;
        // The list is rebuilt when the enemy is enabled and after each body is destroyed, so it
        // reflects the enemies present at those moments.
        if (GameManager.instance.gameMode == GameManager.GameMode.BattleRoayale)
        {
            enemyAIs = GameObject.FindGameObjectsWithTag("Enemy");

            StartCoroutine(RoyaleChanger());

            for (int i = 0; i < enemyAIs.Length; i++)
            {
                // Compares each Enemy object's grandparent name with this torso's parent name; me
                // is the matching index, which is skipped when a rival is picked.
                if (enemyAIs[i].transform.parent.parent.name == transform.parent.name)
                {
                    me = i;
                }
            }
        }
    }

    IEnumerator RoyaleChanger()
    {
        while (true)
        {
           // The int Range excludes 3, so randtarget is 1 (chase the player) or 2 (chase another
           // enemy).
           randtarget = UnityEngine.Random.Range(1, 3);

            float delay = UnityEngine.Random.Range(5f, 10f);
            yield return new WaitForSeconds(delay);
        }
    }

    IEnumerator DeadOrAlive()
    {
        while (alive)
        {
            yield return new WaitForSeconds(0.5f);
            deadPartsCounter = 0;
            foreach (var a in allParts)
            {
                if (a.GetComponent<BodyColl>().dead)
                {
                    deadPartsCounter++;
                }

            }
            // maxdeadparts is a high-water mark: only parts dead beyond it earn time, and then it
            // is raised.
            if (maxdeadparts < deadPartsCounter)
            {
                if (PlayerPrefs.GetInt("Missions") == 1)
                {
                    int k = deadPartsCounter - maxdeadparts;
                    // The bonus is 12 s per newly dead part, divided with integer division by the
                    // number of enemies on the board; for example, 2 new parts with 3 enemies
                    // gives 24/3 = 8 s.
                    GameManager.instance.seconds += (k * 12) / EnemiesOnBoard();
                    GameManager.instance.addToTime.text = "+ " + (k * 12) / EnemiesOnBoard() + "sec";
                    // Clears the "+N sec" label one second later.
                    Invoke("ChangeBack", 1);
                }     
                maxdeadparts = deadPartsCounter;
            }
            if (deadPartsCounter == allParts.Length)
            {
                foreach (var a in allParts)
                {
                    // Retagging takes the parts out of searches by their old tags and marks them
                    // for DestroyNotActive.
                    a.tag = "notactive";
                    if (a.GetComponent<HingeJoint2D>() != null)
                    {
                        a.GetComponent<HingeJoint2D>().enabled = false;
                    }
                }
                GameObject.Find("DeathSFX").GetComponent<AudioSource>().Play();
                // The body lies limp for 2 s of scaled time before it is removed.
                yield return new WaitForSeconds(2);
                // Destroys every notactive object in the scene, including other bodies marked the
                // same way.
                DestroyNotActive();

                alive = false;
                // once keeps the kill from being counted twice; in missions mode the stored total
                // is reported without adding to it.
                if (!once)
                {
                    if (PlayerPrefs.GetInt("Missions") == 0)
                    {
                        PlayerPrefs.SetInt("killed", PlayerPrefs.GetInt("killed") + 1);
                    }
                    once = true;
                    // Reports the kill total to the survival leaderboard; the result callback does
                    // nothing.
                    Social.ReportScore(PlayerPrefs.GetInt("killed"), StickWarRes.leaderboard_survival, (bool success) => {
                    });

                }
                // Disabling stops FixedUpdate movement, and alive is already false, so the loops
                // end.
                enabled = false;
            }
        }
    }

    void ChangeBack()
    {
        GameManager.instance.addToTime.text = string.Empty;
    }

    int EnemiesOnBoard()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    void DestroyNotActive()
    {
        GameObject[] notActive = GameObject.FindGameObjectsWithTag("notactive");
        foreach (var a in notActive)
        {
            Destroy(a);
        }
        FindRoayalEnemies();
    }

    IEnumerator Retarget()
    {
        while (alive)
        {
            yield return new WaitForSeconds(0.05f);
            if (GameManager.instance.gameMode == GameManager.GameMode.Duel)
            {
                pos = Player.position;
                target = Player.gameObject;
            }

            else if (GameManager.instance.gameMode == GameManager.GameMode.BattleRoayale)
            {
                if (randtarget == 1)
                {
                    pos = Player.position;
                    target = Player.gameObject;
                }
                else if (randtarget == 2)
                {
                      
                    // If the draw lands on this enemy's own index or on a destroyed entry, the
                    // target falls back to the player for this tick.
                    int rnd = UnityEngine.Random.Range(0, enemyAIs.Length);

                    if (rnd != me && enemyAIs[rnd] != null)
                    {
                        pos = enemyAIs[rnd].transform.position;
                        target = enemyAIs[rnd];
                    }
                    else
                    {
                        pos = Player.position;
                        target = Player.gameObject;
                    }

                }

            }


        }
    }
    IEnumerator ToggleAttack()
    {
        while (alive)
        {
            float delay = UnityEngine.Random.Range(2, 4f);
            yield return new WaitForSeconds(delay);
            // Flips between chasing and retreating every 2 to 4 s.
            attack = !attack;
        }
    }

    void FixedUpdate()
    {
        if (attack)
        {
            // Covers 2·deltaTime of the gap each step toward a point offset by (0.5, 0.5); for
            // example, 0.04 of the gap at deltaTime 0.02.
            Vector3 dist = pos - transform.position + new Vector3(0.5f , 0.5f , 0);
            myrb.MovePosition(transform.position + dist*Time.deltaTime*2);
        }
        else
        {
            Vector3 dist = pos - transform.position;
            // Retreats directly away, covering 2.5/1.5, about 1.67, times deltaTime of the gap per
            // step.
            myrb.MovePosition(transform.position - dist/1.5f*Time.deltaTime*2.5f);
        }
       
    }
}
