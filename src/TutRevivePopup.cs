/*
 * Enabling the revive popup hides the HUD, nearly stops time and pauses events. Revive, or Escape,
 * shows loading, restores time scale 1 and loads level "1".
 */
using UnityEngine;

public class TutRevivePopup : MonoBehaviour
{
    public GameObject LoadingPanel;
    public GameObject HUDPanel;

    void OnEnable()
    {
        HUDPanel.SetActive(false);
        TimeManager.instance.SetTimeScale(0.000001f);
        GameEvents.OnPause();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Revive();
    }

    void Revive()
    {
        NGUITools.SetActive(gameObject,false);
        NGUITools.SetActive(LoadingPanel,true);
        TimeManager.instance.SetTimeScale(1);
        Application.LoadLevel("1");
    }
}
