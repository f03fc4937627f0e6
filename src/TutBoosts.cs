/*
 * Runs the tutorial's boost-shop step. Buying takes a fixed price from the top bar's coin total
 * and hides the buy buttons and the first highlight. It then points the player onward, and the
 * next target depends on the billing system.
 */
using UnityEngine;

public class TutBoosts : MonoBehaviour
{
    public TutTopBar topBar;

    public UILabel amountLabel;

    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject Arrow1;
    public GameObject Arrow2;
    public GameObject Arrow3;
    public GameObject TutorialPopup;
    public Collider bankCollider;

    public GameObject MenuArrow1;
    public GameObject MenuArrow2;
    public GameObject MenuArrow3;

    public Collider menuCollider1;
    public Collider menuCollider2;
    public Collider menuCollider3;

    void Buy()
    {
        // Only the target total changes here, and TutTopBar.Update counts the shown coins toward
        // it: 2000 to 1800 goes down in two steps of 100.
        topBar.coinsTotal -= 200;
        amountLabel.text = "1 / 50";
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        Arrow1.SetActive(false);
        MenuArrow1.SetActive(false);
        menuCollider1.enabled = false;
        // Under Amazon billing the bank popup and collider stay off, and the third arrow and menu
        // target are enabled instead of the second.
        if(PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
        {
            Arrow3.SetActive(true);
            MenuArrow3.SetActive(true);
            menuCollider3.enabled = true;
        }else{
            Arrow2.SetActive(true);
            TutorialPopup.SetActive(true);
            bankCollider.enabled = true;
            MenuArrow2.SetActive(true);
            menuCollider2.enabled = true;
        }
    }

    void Bank()
    {
        // The menu enum is cast to int as the message argument. SendMessageUpwards delivers it to
        // this object and its ancestors.
        SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Bank);
    }
}
