/*
 * Shows five upgrade rows whose levels, 0 to 5, are stored in PlayerPrefs, and fades the panel in
 * when it is enabled. RefreshInfo reads the levels and coins, sets each row's level sprite, cost
 * and buy button, and reports upgrade achievements. Each BuyN handler spends coins, raises one
 * level and calls RefreshInfo again. The other handlers ask a parent to switch to another menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Upgrades : MonoBehaviour
{
    public List<UILabel> nameLabels;
    public List<UISprite> levelSprites;
    public List<UILabel> costLabels;
    public List<GameObject> buyButtons;
    public List<GameObject> maxSprites;

    private UIPanel mainPanel;
    private UIDraggablePanel dragPanel;

    int[] levels = new int[5];
    /// <summary>
    /// Cost to go from level n to n + 1. The trailing 0 lets a maxed row at level 5 still index the
    /// array.
    /// </summary>
    int[] costs = { 500, 1500, 7000, 15000, 20000, 0 };

    void Awake()
    {

        mainPanel = GetComponentInChildren<UIPanel>();
        dragPanel = GetComponentInChildren<UIDraggablePanel>();
    }

    void OnEnable()
    {

        mainPanel.alpha = 0f;
        // A small downward momentum nudges the draggable panel when the menu opens.
        dragPanel.currentMomentum = -Vector3.up;
        mainPanel.Refresh();

        RefreshInfo();
    }

    void RefreshInfo()
    {

        for (int i = 0; i < 5; i++)
        {

            levels[i] = PlayerPrefs.GetInt("upgradeLevel" + i, 0);
            levelSprites[i].spriteName = levels[i].ToString();
            // For example, a row at level 2 shows 7000. With 8000 coins its button is shown, and
            // after buying, the row reaches level 3 with 1000 coins left, which hides the button
            // against the 15000 cost.
            costLabels[i].text = costs[levels[i]].ToString();

            // Level 5 hides the button even though its cost of 0 always passes the coin test.
            buyButtons[i].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= costs[levels[i]] && levels[i] < 5);
            costLabels[i].gameObject.SetActive(levels[i] < 5);
            maxSprites[i].SetActive(levels[i] == 5);

            nameLabels[i].text = LanguagePack.GetTranslatedString("TID_UPGRADES_" + i);
        }

        // Three achievements: any upgrade bought, any upgrade at max, and all five at max.
        if (levels[0] > 0 || levels[1] > 0 || levels[2] > 0 || levels[3] > 0 || levels[4] > 0)
            SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_23__, 100);
        if (levels[0] == 5 || levels[1] == 5 || levels[2] == 5 || levels[3] == 5 || levels[4] == 5)
            SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_24__, 100);
        if (levels[0] == 5 && levels[1] == 5 && levels[2] == 5 && levels[3] == 5 && levels[4] == 5)
            SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_25__, 100);
    }

    void Update()
    {

        // Fades in at 3 per second, taking about a third of a second from 0.
        mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * Time.deltaTime);
    }

    void Boosts()
    {

        // Passes the menu type as an int to SwapActive on a parent.
        SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Boosts);
    }

    void Bank()
    {

        SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Bank);
    }

    void Unlocks()
    {

        SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Unlockables);
    }

    void Buy1()
    {
        FlurryAndroid.logEvent("BuyUpgrade1");
        int coins = PlayerPrefs.GetInt("coinsTotal", 0);
        // These handlers do not check coins themselves; they rely on RefreshInfo showing the
        // button only when coins cover the cost and the level is below 5.
        PlayerPrefs.SetInt("coinsTotal", coins - costs[levels[0]]);
        PlayerPrefs.SetInt("upgradeLevel0", levels[0] + 1);

        RefreshInfo();
    }

    void Buy2()
    {
        FlurryAndroid.logEvent("BuyUpgrade2");
        int coins = PlayerPrefs.GetInt("coinsTotal", 0);
        PlayerPrefs.SetInt("coinsTotal", coins - costs[levels[1]]);
        PlayerPrefs.SetInt("upgradeLevel1", levels[1] + 1);

        RefreshInfo();
    }

    void Buy3()
    {
        FlurryAndroid.logEvent("BuyUpgrade3");
        int coins = PlayerPrefs.GetInt("coinsTotal", 0);
        PlayerPrefs.SetInt("coinsTotal", coins - costs[levels[2]]);
        PlayerPrefs.SetInt("upgradeLevel2", levels[2] + 1);

        RefreshInfo();
    }

    void Buy4()
    {
        FlurryAndroid.logEvent("BuyUpgrade4");
        int coins = PlayerPrefs.GetInt("coinsTotal", 0);
        PlayerPrefs.SetInt("coinsTotal", coins - costs[levels[3]]);
        PlayerPrefs.SetInt("upgradeLevel3", levels[3] + 1);

        RefreshInfo();
    }

    void Buy5()
    {
        FlurryAndroid.logEvent("BuyUpgrade5");
        int coins = PlayerPrefs.GetInt("coinsTotal", 0);
        PlayerPrefs.SetInt("coinsTotal", coins - costs[levels[4]]);
        PlayerPrefs.SetInt("upgradeLevel4", levels[4] + 1);

        RefreshInfo();
    }
}
