/*
 * Handles the tutorial pause overlay. While it is active, it forces a near-zero time scale every
 * frame. Resume restarts music and events and brings back the HUD. Exit restores time and loads
 * Menu.
 */
using UnityEngine;

public class TutPause : MonoBehaviour
{
    public GameObject HUDPanel;
    public GameObject LoadingPanel;
    
    void Update()
    {
        TimeManager.instance.SetTimeScale(0.000001f);
        if (Input.GetKeyDown(KeyCode.Escape))
            ResumeButton();
    }

    void ResumeButton()
    {
        Music.instance.Resume();
        GameEvents.OnResume();
        NGUITools.SetActive(HUDPanel, true);
        NGUITools.SetActive(gameObject, false);
    }

    void ExitButton()
    {
        NGUITools.SetActive(gameObject,false);
        NGUITools.SetActive(LoadingPanel,true);
        TimeManager.instance.SetTimeScale(1);
        Application.LoadLevel("Menu");
    }
}
