/*
 * Runs the mission-skip tutorial step. SkipMission opens the confirmation popup. Yes charges 100
 * coins through the top bar, marks the mission completed and hides the skip controls. It then
 * moves the highlight and input from the first menu target to the second.
 */
using UnityEngine;

public class TutMissions : MonoBehaviour
{
    public GameObject skipPopup;
    public GameObject skipArrow;
    public GameObject skipButton;
    public GameObject completedSprite;
    public TutTopBar topBar;
    public GameObject backArrow;

    public GameObject MenuArrow1;
    public GameObject MenuArrow2;
    public Collider menuCollider1;
    public Collider menuCollider2;
    public GameObject MenuPopup;
    
    void SkipMission()
    {
        skipPopup.SetActive(true);
        skipArrow.SetActive(false);
    }
    
    void Yes()
    {
        topBar.coinsTotal -= 100;
        skipArrow.SetActive(false);
        skipButton.SetActive(false);
        skipPopup.SetActive(false);
        completedSprite.SetActive(true);
        backArrow.SetActive(true);
        MenuArrow1.SetActive(false);
        MenuArrow2.SetActive(true);
        MenuPopup.SetActive(true);
        menuCollider1.enabled = false;
        menuCollider2.enabled = true;
    }
}
