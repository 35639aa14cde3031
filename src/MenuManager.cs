/*
 * Handles the main-menu buttons. Mission and sandbox store the chosen mode in the Missions
 * preference before loading scene 1, where GameManager reads it in Awake; other buttons open scene
 * 2 for online play, show the controls panel, or toggle sound. The volume preference is inverted:
 * 0 means sound on and 1 means muted, and Start applies it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using PolyAndCode.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject loadingScr;
    public GameObject BtnOn;
    public GameObject BtnOff;
    public GameObject controlsPanel;

    private void Start()
    {
        // An unset volume key reads 0, so sound starts on; any value other than 0 or 1 leaves the
        // buttons as set in the scene.
        if(PlayerPrefs.GetInt("volume") == 0)
        {
            AudioListener.volume = 1;
            BtnOff.SetActive(false);
            BtnOn.SetActive(true);
        } else if (PlayerPrefs.GetInt("volume") == 1)
        {
            AudioListener.volume = 0;
            BtnOff.SetActive(true);
            BtnOn.SetActive(false);
        }
    }

   

    public void BtnClicked(string name)
    {
        switch (name)
        {
            case ("mission"):
                loadingScr.SetActive(true);
                PlayerPrefs.SetInt("Missions", 1);
                SceneManager.LoadScene(1);
                break;

            case ("sandbox"):
                loadingScr.SetActive(true);
                PlayerPrefs.SetInt("Missions", 0);
                SceneManager.LoadScene(1);
                break;           

            case ("exit"):
                Application.Quit();
                break;

            case ("turnonsound"):
                // Button visibility and the stored key change together, so Start restores the same
                // state on the next launch.
                AudioListener.volume = 1;
                BtnOff.SetActive(false);
                BtnOn.SetActive(true);
                PlayerPrefs.SetInt("volume", 0);

                break;

            case ("online"):
                SceneManager.LoadScene(2);
                break;

            case ("controls"):
                controlsPanel.SetActive(true);
                break;

            case ("cancel"):
                controlsPanel.SetActive(false);
                break;

            case ("offsound"):
                AudioListener.volume = 0;
                BtnOff.SetActive(true);
                BtnOn.SetActive(false);
                PlayerPrefs.SetInt("volume", 1);
                break;
        }
    }
}
