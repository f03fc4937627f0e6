/*
 * Runs the garage tutorial step. Enabling points the menu camera at camPoint. Buy hides the
 * purchase UI and moves the highlight and input from the first menu target to the second. It also
 * shows the return button and popups and charges 1000 coins on the top bar.
 */
using UnityEngine;

public class TutGarage : MonoBehaviour
{
    public GameObject BuyButton;
    public Transform camPoint;
    public GameObject ReqPanel;
    public GameObject ReturnButton;

    public GameObject MenuArrow1;
    public GameObject MenuArrow2;

    public GameObject Arrow;
    public GameObject TutorialPopup;
    public GameObject MenuPopup;
    public Collider backCollider;

    public Collider menuCollider1;
    public Collider menuCollider2;
    public TutTopBar topBar;

    void OnEnable()
    {
        MenuCamera.instance.SetTarget(camPoint);
    }

    void Buy()
    {
        ReqPanel.SetActive(false);
        BuyButton.SetActive(false);
        Arrow.SetActive(false);
        MenuArrow1.SetActive(false);
        backCollider.enabled = false;
        menuCollider1.enabled = false;
        ReturnButton.SetActive(true);
        MenuArrow2.SetActive(true);
        TutorialPopup.SetActive(true);
        MenuPopup.SetActive(true);
        menuCollider2.enabled = true;
        topBar.coinsTotal -= 1000;
    }

    void ToMenu()
    {
        // The message is sent twice, so two back steps are requested in a row.
        SendMessageUpwards("Back");
        SendMessageUpwards("Back");
    }
}
