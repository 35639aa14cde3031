/*
 * Runs a level scene in one of two modes chosen by the menu's Missions preference. Missions mode
 * has a 30-second countdown, level select and a win check that fires when every enemy is dead;
 * sandbox mode has a count-up timer and spawns enemies every 30 seconds. A static instance lets
 * the ragdoll and part scripts read the mode, add time and trigger a loss. Time stays frozen from
 * Awake until a UI button starts play. The timer and win-check enumerators are created once in
 * Awake and started and stopped by reference, so a stopped one resumes where it left off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using PolyAndCode.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the other scripts reach the manager only through this field.
    /// </summary>
    public static GameManager instance;
    public GameObject enemyAI;
    AdManager admanager;

    bool canspawn=true;

    /// <summary>
    /// Created once so that StopCoroutine and StartCoroutine act on the same enumerator across
    /// levels.
    /// </summary>
    IEnumerator checkWin;
    IEnumerator timeMission;


    /// <summary>
    /// Remaining mission time or elapsed sandbox time, in whole seconds; RaggyAI adds bonus time to
    /// it.
    /// </summary>
    public int seconds = 30;

    [Header("UI")]
    public GameObject missionPanel;
    public GameObject[] lvlBtn;
    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject loadingScr;
    public GameObject pausePanel;
    public GameObject sandboxBtn;
    public GameObject tutor;
    public GameObject rewardVideoPanel;
    public Text timer;
    public Text addToTime;
    public Text adLoadingTxt;

    int deadEnemies;

    int currentLvl;
    public GameObject[] levels;

    bool once;
    bool timedOut;
    bool rewarded;

    public enum GameMode
    {
        Duel,
        BattleRoayale
        
    }

    public GameMode gameMode;

    
    void Awake()
    {
        instance = this;
        admanager = GameObject.Find("AdManager").GetComponent<AdManager>();
        checkWin = CheckForWin();
        timeMission = TimerInMissions();
        // Gameplay stays paused until a button handler or LvlManually sets timeScale to 1.
        Time.timeScale = 0;

        // An unset key reads 0, so the tutorial shows only on the first run.
        if(PlayerPrefs.GetInt("First") == 0)
        {
            tutor.SetActive(true);
            PlayerPrefs.SetInt("First", 1);
        }

        if (PlayerPrefs.GetInt("Missions") == 1)
        {
            seconds = 30;
            currentLvl = PlayerPrefs.GetInt("maxLvl");
            missionPanel.SetActive(true);
            // Unlocks the first maxLvl level buttons; maxLvl 2 enables lvlBtn[0] and lvlBtn[1].
            for (int i = 0; i < currentLvl; i++)
            {
                lvlBtn[i].GetComponent<Button>().interactable = true;
            }
        } else
        {
            seconds = 0;
            sandboxBtn.SetActive(true);
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
            // Stored statically; Ragdoll offers the reward video only when this is true.
            Internet = false;
        } else
        {
            Internet = true;
        }
            
    }


    IEnumerator TimerInMissions()
    {

        while (true)
        {
            // The count drops before it is shown, so starting from 30 the first tick displays
            // 0:29.
            seconds--;
            int minute = seconds / 60;
            // For example, 75 seconds formats as 1:15.
            string niceTime = string.Format("{0:0}:{1:00}", minute, seconds - minute * 60);
            timer.text = niceTime;
            if (seconds < 10)
            {
                timer.color = Color.red;
            } else
            {
                timer.color = Color.white;
            }
            // timedOut keeps the timeout from killing the player twice, and stopping the
            // enumerator from inside itself ends it at the following yield.
            if (seconds <= 0 && !timedOut)
            {
                
                GameObject.Find("headPlayer").GetComponent<Ragdoll>().DIE();
                timedOut = true;
                StopCoroutine(timeMission);
            }
            yield return new WaitForSeconds(1);
        }
    }

   

    IEnumerator TimerInSandBox()
    {

        while (true)
        {
            seconds++;
            int minute = seconds / 60;
            string niceTime = string.Format("{0:0}:{1:00}", minute, seconds - minute * 60);
            timer.text = niceTime;        
            yield return new WaitForSeconds(1);
        }
    }


    public void OnBtn(string name)
    {
        switch (name)
        {
            case ("continue"):
                // Levels 3, 7 and 9 are battle royale; every other level is a duel.
                if(currentLvl ==3 || currentLvl==7 || currentLvl == 9) 
                {
                    gameMode = GameMode.BattleRoayale;
                } else
                {
                    gameMode = GameMode.Duel;
                }
                missionPanel.SetActive(false);
                winPanel.SetActive(false);
                foreach(var a  in levels)
                {
                    a.SetActive(false);
                }
                // Once currentLvl passes the last level, scene 1 is reloaded instead.
                if (currentLvl < levels.Length)
                {
                    levels[currentLvl].SetActive(true);
                }
                else
                {
                    SceneManager.LoadScene(1);
                }
                Debug.Log(currentLvl);
                Time.timeScale = 1;
                // Restores every player part to white and alive so the next level starts unhurt.
                GameObject[] parts = GameObject.FindGameObjectsWithTag("parts");
                foreach(var a in parts)
                {
                    a.GetComponent<BodyColl>().ChangePlayerCOlor();
                    a.GetComponent<BodyColl>().dead = false;
                }

                // These resume the same enumerators stopped in Win, continuing from where they
                // stopped; the timer ticks at once, so its stale count is reset first.
                seconds = 30;
                StartCoroutine(timeMission);
                StartCoroutine(checkWin);
                
                // Clears the latch so that CheckIfAllDead can call Win again for this level.
                once = false;
                // Set again because the timer's immediate tick has already taken the count to 29,
                // so the level starts at 0:30.
                seconds = 30;

                int minute = seconds / 60;
                string niceTime = string.Format("{0:0}:{1:00}", minute, seconds - minute * 60);
                timer.text = niceTime;

                break;

            case("cancel"):
                tutor.SetActive(false);
                break;

            case ("sandcont"):
                sandboxBtn.SetActive(false);
                Time.timeScale = 1;
                // Sandbox starts its spawn loop and count-up timer here, and neither is stopped in
                // this class.
                StartCoroutine(SpawnEnemies());
                StartCoroutine(TimerInSandBox());
                break;

            case ("restart"):
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;

            case ("menu"):
                loadingScr.SetActive(true);
                Time.timeScale = 1;
                SceneManager.LoadScene(0);
                break;

            case ("pause"):
                Time.timeScale = 0;
                pausePanel.SetActive(true);
                break;

            case ("resume"):
                Time.timeScale = 1;
                pausePanel.SetActive(false);
                break;


            case ("reward"):
                admanager.LoadRewardBasedAd();
                break;
            
            // Declines the reward: unpauses, since Ragdoll froze time, and kills the player at
            // once.
            case ("die"):
                Time.timeScale = 1;
                GameObject.Find("headPlayer").GetComponent<Ragdoll>().DIE();
                rewardVideoPanel.SetActive(false);
                break;

        }
    }

    public void LvlManually(int lvl)
    {
        currentLvl = lvl;

        // Only switches to battle royale; otherwise gameMode keeps its current value.
        if (currentLvl == 3 || currentLvl == 7 || currentLvl == 9)
        {
            gameMode = GameMode.BattleRoayale;

        }        

        missionPanel.SetActive(false);
        levels[currentLvl].SetActive(true);
        Time.timeScale = 1;
        StartCoroutine(checkWin);
        StartCoroutine(timeMission);
    }

    IEnumerator CheckForWin()
    {
        // Only the first start waits these 1.5 s; a resumed enumerator continues inside the loop.
        yield return new WaitForSeconds(1.5f);
        while (true)
        {


            yield return null;
            CheckIfAllDead();
        }
    }

    IEnumerator SpawnEnemies()
    {

        while (true)
        {
            if (canspawn)
            {
                // Spawns at an x between -12 and 12 and a whole-number height from 0 to 19, since
                // the int Range excludes its upper bound.
                float rnd = Random.Range(-12f, 12f);
                int rndHeight = Random.Range(0, 20);

                Vector2 toSpawn = new Vector2(rnd, rndHeight);
                Instantiate(enemyAI, toSpawn, Quaternion.identity);
            }
            // The count is taken after spawning, so the next tick spawns only if fewer than 4
            // enemies existed at this check.
            if (HowMuchEnemies() >= 4)
            {
                canspawn = false;
            } else
            {
                canspawn = true;
            }
            yield return new WaitForSeconds(30);
        }
    }

    public void HealPlayer()
    {
       
        GameObject[] parts = GameObject.FindGameObjectsWithTag("parts");
            // Heals only the first five objects returned by the tag search and needs at least five
            // parts tagged parts.
            for (int i = 0; i < 5; i++)
            {
                parts[i].GetComponent<BodyColl>().ChangePlayerCOlor();
                parts[i].GetComponent<BodyColl>().dead = false;
            }
    }

    int HowMuchEnemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    void CheckIfAllDead()
    {
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        deadEnemies = 0;
        foreach (var en in enemys)
        {
            
            // The alive flag is read from the RaggyAI on each Enemy-tagged object's parent.
            if (!en.transform.parent.GetComponent<RaggyAI>().alive)
            {
                deadEnemies++;
            }
        }

        // With no Enemy objects, 0 equals 0 and the level counts as won; only missions mode can
        // win.
        if (deadEnemies == enemys.Length && once==false && PlayerPrefs.GetInt("Missions")==1)
        {
            Debug.Log("LAIMIEJAI ZALTI");
            once = true;
            Win();
        }
    }

  

    void Win()
    {
        admanager.ShowIntersitial();

        winPanel.SetActive(true);
        // Moves to the next level index, which continue then loads, and records it as maxLvl if it
        // is higher.
        currentLvl++;
        if (currentLvl > PlayerPrefs.GetInt("maxLvl"))
        {
            PlayerPrefs.SetInt("maxLvl", currentLvl);
        }
            // Stops both enumerators mid-loop; continue or LvlManually resumes them.
            StopCoroutine(checkWin);
            StopCoroutine(timeMission);
    }

    public void Lose()
    {
        admanager.ShowIntersitial();
        losePanel.SetActive(true);
        // As in Win, the mission ends here: no later timeout death and no win after the loss.
        StopCoroutine(checkWin);
        StopCoroutine(timeMission);
    }

    /// <summary>
    /// Ragdoll reads this through the class rather than through the instance.
    /// </summary>
    public static bool Internet = true;
}
