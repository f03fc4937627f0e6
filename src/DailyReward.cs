/*
 * Grants a daily reward once, in Start, based on the dailyRewardDays pref, and writes coins or
 * revives straight into PlayerPrefs. It also shows the tick for that day and one reward panel.
 * OnDisable hides the panels again. Start runs once per component, so re-enabling the object does
 * not grant a second reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyReward : MonoBehaviour 
{
	public List<GameObject> rewards;
	public UILabel coinsLabel;
	public List<GameObject> ticks;

	private int rewardDay;
	private int coins;

	// Use this for initialization
	void Start () 
	{
		rewardDay = PlayerPrefs.GetInt("dailyRewardDays", 0);
		// The day is 1-based. rewardDay must be at least 1 and no larger than the number of ticks,
		// or this index is out of range.
		ticks[rewardDay-1].SetActive(true);
		
		if (rewardDay < 4)
		{
			// Days 1 to 3 give 500 coins per day. For example, day 2 gives 1000.
			coins = rewardDay * 500;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 0) + coins);
		}
		else if (rewardDay == 4)
		{
			// Day 4 gives 2000 coins and 1 revive, and leaves the coin label unset.
			rewards[1].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 0) + 2000);
			PlayerPrefs.SetInt("revivesTotal", PlayerPrefs.GetInt("revivesTotal", 3) + 1);
		}
		else if (rewardDay == 5)
		{
			coins = 3000;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 0) + coins);
		}
		else if (rewardDay == 6)
		{
			coins = 5000;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 0) + coins);
		}
		else if (rewardDay > 6)
		{
			// Day 7 and every later day give 3 revives.
			rewards[2].SetActive(true);
			
			PlayerPrefs.SetInt("revivesTotal", PlayerPrefs.GetInt("revivesTotal", 3) + 3);
		}
	}
	
	void OnDisable () 
	{
		for (int i=0; i<rewards.Count; i++)
		{
			rewards[i].SetActive(false);
		}
	}
}
