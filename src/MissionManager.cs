/*
 * Tracks three active missions per rank and stores their ids, completion flags and the shared rank
 * in PlayerPrefs. It turns each mission id into a requirement, a localized description and an
 * icon. UpdateInfo rebuilds the three slots from PlayerPrefs and runs again after every method
 * here that writes those keys. Update checks CheckProgress against live Stats counters each frame
 * and shows a fading completion banner. CheckMissions settles the slots at the end of a run and
 * logs them on death, while NextRank draws three new missions and raises the rank. GetReward and
 * GetSkipCost both grow linearly with the stored rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts reach this manager through it.
    /// </summary>
    public static MissionManager instance;

    /*
     * 0. Survive X Seconds
     * 1. X Coins
     * 2. X Takedowns
     * 3. X Supershield Takedowns
     * 4. X Law Enforcement Vehicles
     * 5. X Points
     * 6. X Civilian Takedowns
     * 7. X Law Enforcement Takedowns
     * 8. X Supershield Gathered
     * 9. X Oil Used
     * 10. No Kills in X Seconds
     * 11. X Meters in the Left Lane
     * 12. X Reverse Takedowns
     * 13. X Near Misses
     * 14. X Meters in Left Lane
     * 15. X Barrels Destroyed
     * 16. X Magnets Used
     * 17. X Slow Motions Used
     * 18. X Gems Collected
     * */
    public int[] currentMissions = { -1, -1, -1 };
    /// <summary>
    /// Base requirement for each mission id, indexed like the list above. The requirement adds
    /// perRankVal times the rank, so mission 2 at rank 10 needs 4 + (int)(0.75 * 10) = 11
    /// takedowns.
    /// </summary>
    int[] initVal = { 50, 70, 4, 2, 3, 2000, 2, 2, 2, 4, 15, 10, 2, 2, 6, 2, 2, 2, 2 };
    /// <summary>
    /// Growth per rank, truncated by the int cast after multiplying. For example, mission 5 at rank
    /// 3 adds 1200 to its base of 2000, giving 3200 points.
    /// </summary>
    float[] perRankVal = { 4f, 5f, 0.75f, 0.4f, 0.4f, 400f, 0.3f, 0.3f, 0.1f, 0.2f, 0.5f, 2f, 0.15f, 0.2f, 1f, 1f, 0.02f, 0.03f, 0.25f };

    const int skipCostPerRank = 60;
    const int skipCostInitial = 100;
    const int rewardPerRank = 60;
    const int rewardInitial = 100;
    /// <summary>
    /// Draw range for NextRank. Each of the three slots must avoid the three previous ids, so at
    /// least six ids are needed for its retry loops to finish.
    /// </summary>
    const int numMissions = 19;

    public bool[] isCompleted = new bool[3];
    public int[] requirements = new int[3];

    public string[] descriptions = { string.Empty, string.Empty, string.Empty };
    public string[] iconNames = { string.Empty, string.Empty, string.Empty };

    public UISprite missionCompleteSprite;
    public UISprite missionCompleteIcon;
    public UILabel missionCompleteLabel;
    public AudioSource missionCompleteSound;

    public List<UISprite> missionsHUD;
    public List<UISprite> missionsTicks;

    /// <summary>
    /// Banner fade value. Update sets it to 1.5 on a completion and drains it, and a new completion
    /// is only announced once it is back at 0.
    /// </summary>
    public float alpha = 0f;

    void Awake()
    {

        instance = this;
        // Runs in Awake so that iconNames is filled before Start copies it into the HUD sprites.
        UpdateInfo();
    }

    void Start()
    {

        for (int i = 0; i < missionsHUD.Count; i++)
        {

            if (missionsHUD[i] != null)
                missionsHUD[i].spriteName = iconNames[i];
        }
    }

    void Update()
    {

        if (missionCompleteSound == null)
            return;

        if (Stats.instance.isDead)
            return;

        // Drains at 0.5 per second and snaps to 0 below 0.15, so a banner started at 1.5 lasts
        // (1.5 - 0.15) / 0.5 = 2.7 seconds.
        alpha = Mathf.MoveTowards(alpha, 0f, 0.5f * Time.deltaTime);
        if (alpha < 0.15f)
            alpha = 0f;

        // The label is either fully shown or hidden, while the sprite and icon follow the fade.
        missionCompleteLabel.alpha = (alpha > 0f) ? 1f : 0f;
        missionCompleteSprite.alpha = alpha;
        missionCompleteIcon.alpha = alpha;

        for (int i = 0; i < 3; i++)
        {

            // The alpha == 0f test allows one banner at a time. If two slots finish on the same
            // frame, the second fails this test once the first sets alpha to 1.5, and it is picked
            // up after that banner fades.
            if (CheckProgress(i) >= requirements[i] && !isCompleted[i] && alpha == 0f)
            {

                isCompleted[i] = true;
                // Persisted at once so the completion survives a quit mid-run; UpdateInfo reads
                // this key back.
                PlayerPrefs.SetInt("isMissionCompleted" + i, 1);
                missionCompleteLabel.text = descriptions[i];
                missionCompleteIcon.spriteName = iconNames[i];
                alpha = 1.5f;
                missionCompleteSound.Play();
            }

            missionsTicks[i].alpha = (isCompleted[i]) ? 1f : 0f;
        }
    }

    public void UpdateInfo()
    {

        for (int i = 0; i < 3; i++)
        {
            // The defaults 0, 1 and 2 give a new player the first three missions in list order.
            currentMissions[i] = PlayerPrefs.GetInt("currentMission" + i, i);
            isCompleted[i] = PlayerPrefs.GetInt("isMissionCompleted" + i, 0) == 1;
            // The rank defaults to 1 when it was never stored; initVal shows a worked requirement.
            requirements[i] = initVal[currentMissions[i]] + (int)(perRankVal[currentMissions[i]] * PlayerPrefs.GetInt("rankTotal", 1));

            // The translated text is a format string whose {0} receives the requirement.
            descriptions[i] = string.Format(LanguagePack.GetTranslatedString("TID_MISSION_" + currentMissions[i]), requirements[i]);
            // Icon names are one-based, so mission 0 shows sprite m1.
            iconNames[i] = "m" + (currentMissions[i] + 1);
        }
    }

    public int CheckProgress(int i)
    {

        // Maps a slot's mission id to the live Stats counter it measures. Float timers and
        // distances are truncated toward zero, and an id outside 0 to 18 reports 0 progress.
        switch (currentMissions[i])
        {
            case 0:
                return (int)Stats.instance.surviveTimeCounter;
            case 1:
                return Stats.instance.coinsCounter;
            case 2:
                return Stats.instance.takedownCounter;
            case 3:
                return Stats.instance.takedownShieldCounter;
            case 4:
                // Mission 4 sums the taxi and police takedown counters.
                return Stats.instance.takedownTaxiCounter + Stats.instance.takedownPoliceCounter;
            case 5:
                return (int)Stats.instance.currScore;
            case 6:
                return Stats.instance.takedownTaxiCounter;
            case 7:
                return Stats.instance.takedownPoliceCounter;
            case 8:
                return Stats.instance.shieldStartCounter;
            case 9:
                return Stats.instance.oilStartCounter;
            case 10:
                return (int)Stats.instance.noBumpTimeCounter;
            case 11:
                return (int)Stats.instance.totalLeftLaneCounter;
            case 12:
                return Stats.instance.takedownReversedCounter;
            case 13:
                return Stats.instance.nearMissCounter;
            case 14:
                return (int)Stats.instance.currentLeftLaneCounter;
            case 15:
                return Stats.instance.barrelsHitCounter;
            case 16:
                return Stats.instance.magnetStartCounter;
            case 17:
                return Stats.instance.slowmoStartCounter;
            case 18:
                return Stats.instance.gemsCounter;
        }
        return 0;
    }

    public bool CheckMissions()
    {

        // Becomes true when a CompleteMission call reports all three slots done, so it ends up
        // true only if all three slots are complete.
        bool finished = false;

        for (int i = 0; i < 3; i++)
        {

            // Slots that are already completed also pass through here, so their flag is written
            // again and UpdateInfo reruns.
            if (CheckProgress(i) >= requirements[i] || isCompleted[i])
            {
                if (CompleteMission(i))
                    finished = true;
            }
        }

        // Only on death is the outcome of each mission logged, keyed by mission id with either
        // Completed or progress / requirement, for example Mission2 with 7 / 11.
        if (Stats.instance.isDead)
        {
            Dictionary<string, string> flurryParams = new Dictionary<string, string>();
            for (int j = 0; j < 3; j++)
            {
                flurryParams.Add("Mission" + currentMissions[j],
                    (isCompleted[j] ? "Completed" : CheckProgress(j) + " / " + requirements[j]));
            }
            flurryParams.Add("Rank", PlayerPrefs.GetInt("rankTotal", 0).ToString());
            FlurryAndroid.logEvent("MissionStats", flurryParams);
        }

        return finished;
    }

    public bool CompleteMission(int i)
    {

        // Marks and persists the slot, then rebuilds the descriptions; returns true only when all
        // three slots are complete.
        isCompleted[i] = true;
        PlayerPrefs.SetInt("isMissionCompleted" + i, 1);
        UpdateInfo();

        return (isCompleted[0] && isCompleted[1] && isCompleted[2]);
    }

    public void NextRank()
    {

        // The rank before the increment; the new stored rank is rank + 1.
        int rank = PlayerPrefs.GetInt("rankTotal", 1);

        int[] prev = new int[3];
        prev[0] = currentMissions[0];
        prev[1] = currentMissions[1];
        prev[2] = currentMissions[2];

        // Each slot rerolls until it differs from all three previous missions and from the slots
        // already drawn in this call, so the new set shares no id with the old one. Random.Range
        // with int arguments excludes the upper bound, giving ids 0 to 18.
        do
        {
            currentMissions[0] = UnityEngine.Random.Range(0, numMissions);
        } while (currentMissions[0] == prev[0]
            || currentMissions[0] == prev[1]
            || currentMissions[0] == prev[2]);

        do
        {
            currentMissions[1] = UnityEngine.Random.Range(0, numMissions);
        } while (currentMissions[1] == prev[0]
            || currentMissions[1] == prev[1]
            || currentMissions[1] == prev[2]
            || currentMissions[1] == currentMissions[0]);

        do
        {
            currentMissions[2] = UnityEngine.Random.Range(0, numMissions);
        } while (currentMissions[2] == prev[0]
            || currentMissions[2] == prev[1]
            || currentMissions[2] == prev[2]
            || currentMissions[2] == currentMissions[0]
            || currentMissions[2] == currentMissions[1]);

        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("currentMission" + i, currentMissions[i]);
            // Completion flags restart for the new set.
            PlayerPrefs.SetInt("isMissionCompleted" + i, 0);
        }

        PlayerPrefs.SetInt("rankTotal", rank + 1);

        // Reports the newly stored rank to the leaderboard when the previous rank was above 0.
        if (rank > 0)
        {
            SocialInterface.ReportScore(PlayerPrefs.GetInt("rankTotal", 1), AdrenalineRushSocialScript.__ID_LEADERBOARD_2__);
        }

        // Recomputes the requirements at the raised rank, so for example mission 2 asks 0.75 more
        // per rank before truncation.
        UpdateInfo();
        audio.Play();
    }

    public int GetReward()
    {
        // Linear in the stored rank: rank 5 gives 5 * 60 + 100 = 400 coins, doubled to 800 under
        // the billing setting checked below.
        int reward = PlayerPrefs.GetInt("rankTotal", 1) * rewardPerRank + rewardInitial;
        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD) reward *= 2;
        return reward;
    }

    public int GetSkipCost()
    {

        // Same linear form as the reward, so rank 5 costs 400.
        return PlayerPrefs.GetInt("rankTotal", 1) * skipCostPerRank + skipCostInitial;
    }
}
