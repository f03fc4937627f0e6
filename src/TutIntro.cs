/*
 * Controls the tutorial intro overlay. Start sets the saved coin total to 2000 and pauses game
 * events. It then shows the intro only once, recording that in PlayerPrefs, or else disables
 * itself. Disabling resumes events, restores normal time and shows the HUD. Escape either closes
 * the popup back to the intro or closes the overlay.
 */
using UnityEngine;

public class TutIntro : MonoBehaviour
{
    public GameObject nextPopup;
    public GameObject HUDPanel;
    public GameObject introPanel;
    public GameObject popupPanel;
    public GameObject LoadingPanel;
    public GameObject skipPanel;

    void Start()
    {
        PlayerPrefs.SetInt("coinsTotal", 2000);
        GameEvents.OnPause();
        if(PlayerPrefs.GetInt("showIntro", 1) == 1)
        {
            PlayerPrefs.SetInt("showIntro", 0);
            // showIntro is cleared first, so later loads take the disable branch. Show runs 0.1 s
            // later and hides the HUD.
            Invoke("Show", 0.1f);
        }else{
            // Disabling here still runs OnDisable, so events resume and the HUD returns even when
            // the intro is skipped.
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        GameEvents.OnResume();
        TimeManager.instance.SetTimeScale(1);
        HUDPanel.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(popupPanel.activeSelf)
                ResumeButton();
            else
                gameObject.SetActive(false);
        }
    }

    void Show()
    {
        HUDPanel.SetActive(false);
        introPanel.SetActive(true);
        TimeManager.instance.SetTimeScale(0.000001f);
    }

    void ExitButton()
    {
        NGUITools.SetActive(gameObject,false);
        NGUITools.SetActive(LoadingPanel,true);
        // Show had slowed time, so the scale is set back to 1 before the Menu scene loads.
        TimeManager.instance.SetTimeScale(1);
        Application.LoadLevel("Menu");
    }
    
    void ResumeButton()
    {
        popupPanel.SetActive(false);
        introPanel.SetActive(true);
    }

    void Resume2Button()
    {
        skipPanel.SetActive(false);
        introPanel.SetActive(true);
    }

    void NoButton()
    {
        popupPanel.SetActive(false);
        skipPanel.SetActive(true);
    }
}
