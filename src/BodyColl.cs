/*
 * Tracks damage to one ragdoll body part through its sprite color: a damaging hit turns the part
 * red, and half a second later gray, which latches the dead flag that Ragdoll and RaggyAI count.
 * Player parts react only to hits from enemy parts, and the hit speed decides between a punch
 * sound, damage and slow motion. Enemy parts take damage from player parts, and in battle royale
 * also from other enemies' parts. GameManager resets player parts to white and not dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BodyColl : MonoBehaviour
{
    public bool Player;
    public bool dead;
    int strenght;

    AudioSource punchSfx;
    AudioSource music;


    void Start()
    {
        dead = false;
        if (!Player)
        {
            // Enemy parts take their hit threshold from the RaggyAI on the sibling named torso;
            // player parts leave strenght at 0 and use fixed thresholds instead.
            strenght = transform.parent.Find("torso").GetComponent<RaggyAI>().strenght;
        }
        punchSfx = GameObject.Find("PunchSFX").GetComponent<AudioSource>();
        music = GameObject.Find("music").GetComponent<AudioSource>();

        StartCoroutine(CheckIfDeadPart());
    }


    IEnumerator CheckIfDeadPart()
    {
        while (true)
        {
            yield return null;
            // Keeps the punch sound's pitch in step with slow motion, for example 0.5 while the
            // slowdown below is active.
            punchSfx.pitch = Time.timeScale;
            // Dead latches true once the part turns gray, and nothing in this class sets it false
            // again.
            if (GetComponent<SpriteRenderer>().color==Color.gray)
            {
                dead = true;            
            }
           
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Player)
        {
            if(collision.gameObject.tag== "enparts")
            {
                // The thresholds are checked independently, so a hit at speed 30 plays the sound,
                // damages the part and slows time.
                if (collision.relativeVelocity.magnitude > 10)
                {
                    punchSfx.Play();
                }
              
                        if (collision.relativeVelocity.magnitude > 15)
                {
                    GetComponent<SpriteRenderer>().color = Color.red;
                    Invoke("ChangeBackColor", 0.5f);
                }
                if (collision.relativeVelocity.magnitude > 25)
                {
                    // Halves game speed; because Invoke runs on scaled time, ChangeTimeBack
                    // restores 1 after 0.75 game seconds, which is 1.5 real seconds.
                    Time.timeScale = 0.5f;
                    Invoke("ChangeTimeBack", 0.75f);
                }
            }

        } else
        {

            if (collision.gameObject.tag == "parts")
            {
                if (collision.relativeVelocity.magnitude > strenght)
                {
                    GetComponent<SpriteRenderer>().color = Color.red;
                    Invoke("ChangeBackColor", 0.5f);
                }
            }

            if (GameManager.instance.gameMode == GameManager.GameMode.BattleRoayale)
            {
                // Parts of the same enemy share a parent name, so only hits from a differently
                // named enemy count.
                if (collision.gameObject.tag == "enparts" && transform.parent.name != collision.gameObject.transform.parent.name) // ROYAL
                {
                    if (collision.relativeVelocity.magnitude > strenght)
                    {
                        GetComponent<SpriteRenderer>().color = Color.red;
                        Invoke("ChangeBackColor", 0.5f);
                    }
                }
            }

        }

    }

    void ChangeTimeBack()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Gray is the color CheckIfDeadPart reads as dead, so each damaging hit leaves a dead part 0.5
    /// s later.
    /// </summary>
    void ChangeBackColor()
    {
        GetComponent<SpriteRenderer>().color = Color.gray;
    }

    public void ChangePlayerCOlor()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }


}
