/*
 * Drives the player's ragdoll: input from the on-screen controls pushes this body on each physics
 * step, and every half second the dead parts among all objects tagged parts are counted. When
 * every part is dead, the player is either offered a rewarded video with time frozen or DIE runs.
 * DIE frees the joints, plays the death sound and has GameManager show the loss screen 1.5 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;

public class Ragdoll : MonoBehaviour
{
    public GameObject torso;
    Rigidbody2D myrb;
    Vector3 pos;
    GameObject[] allParts;

    int deadPartsCounter;

    bool once;

    bool alive = true;
                  

    void Start()
    {
        myrb = GetComponent<Rigidbody2D>();
        // Captured once at Start, so parts created later are not counted.
        allParts = GameObject.FindGameObjectsWithTag("parts");
        StartCoroutine(DeadOrAlive());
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
            // With internet, the first full death pauses the game and offers a rewarded video; a
            // later death, or one offline, kills the player, unless "die" already has.
            if (deadPartsCounter == allParts.Length && alive)
            {
                if (GameManager.Internet && !once)
                {
                    GameManager.instance.rewardVideoPanel.SetActive(true);
                    once = true;
                    // With timeScale at 0 the WaitForSeconds above stalls, so no further checks
                    // run until time resumes.
                    Time.timeScale = 0;
                } else
                {
                    DIE(); 
                }                      
            }
                
        }
    }
    
    public void DIE()
    {
        foreach (var part in allParts)
        {
            if (part.GetComponent<HingeJoint2D>() != null)
            {
                part.GetComponent<HingeJoint2D>().enabled = false;
            }
        }
        GameObject.Find("DeathSFX").GetComponent<AudioSource>().Play();

        alive = false;
        // Disabling stops Update and FixedUpdate, so input no longer moves the body, and alive
        // being false ends the polling loop.
        enabled = false;
        // Invoke runs on scaled time, so the loss panel waits 1.5 s of game time.
        GameManager.instance.Invoke("Lose", 1.5f);
    }

    private void Update()
    {
       pos = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0);
    }

    void FixedUpdate()
    {
            // An impulse of up to 3 per axis is applied on each physics step; for example, full
            // right input gives (3, 0).
            myrb.AddForce(pos*3,ForceMode2D.Impulse);         
    }
}
