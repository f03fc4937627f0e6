/*
 * Keeps the current run's score, coins, revives and counters. It adds passive score each frame and
 * event score through AddScore, using car and upgrade multipliers read in Start. Update redraws
 * labels only when their whole-number value changes and shows a one-time new high score popup. On
 * destroy it adds the run's counters to lifetime PlayerPrefs totals. It then reports achievements
 * and leaderboards from those totals and logs a stats event to Flurry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stats : MonoBehaviour {

//Singelton
	public static Stats instance;

//Labels & Particles
	public UILabel scoreText;
	public UILabel coinsText;
	/// <summary>
	/// Once true, passive scoring stops, effects are cleared each frame, and every Add method
	/// ignores its input.
	/// </summary>
	public bool isDead;
	
	public ParticleSystem takedownParticle;
	public ParticleSystem reversedTakedownParticle;
	public ParticleSystem nearMissParticle;

//Audio
	public List<AudioClip> eventSounds;
	public GameObject newHighScorePopup;
	public AudioSource newHighScoreSound;
	
	public UILabel coinsMultipText;
	public UILabel coinsMultipText2;
		
//Achievement and Leaderboard Variables
	public int coinsCounter;
	public float surviveTimeCounter;
	public int takedownCounter;
	public int takedownTaxiCounter;
	public int takedownPoliceCounter;
	public int takedownReversedCounter;
	public int nearMissCounter;
	public int shieldStartCounter;
	public int oilStartCounter;
	public float noBumpTimeCounter;
	public float totalLeftLaneCounter;
	/// <summary>
	/// Time spent continuously with Controls.currX below -0.5; it resets to zero on leaving, while
	/// the total keeps counting.
	/// </summary>
	public float currentLeftLaneCounter;
	public int takedownShieldCounter;
	public int barrelsHitCounter;
	public int magnetStartCounter;
	public int slowmoStartCounter;
	public int gemsCounter;	
	public float currScore;
	public float currCoins;
	public float currRevives;
	public float scoreFactor;
	
	
	/// <summary>
	/// These start at -1 so the first check after the start-up wait always writes the labels.
	/// </summary>
	private int prevScore=-1;
	private int prevCoins=-1;
	
	private float coinFactor;
	private float scorebonus;
	/// <summary>
	/// Starts true when scoreTotal is 0, so a first-ever run shows no popup.
	/// </summary>
	private bool newHSshown;
	
//General
	void Awake() 
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		coinFactor = CarStats.coinFactor[PlayerInit.instance.carID];
		
		// Each upgradeLevel1 step adds 10 percent; level 3 gives 1.3.
		scorebonus = 1f + PlayerPrefs.GetInt("upgradeLevel1",0)*0.1f;
		scoreFactor = CarStats.scoreFactor[PlayerInit.instance.carID];
		
		currRevives = PlayerPrefs.GetInt("revivesTotal",3);
		
		newHSshown = (PlayerPrefs.GetInt("scoreTotal",0) == 0);
		
		if(coinsMultipText2!=null)
		{
			// Effective coin multiplier to one decimal: coinFactor 1, upgradeLevel0 2 and
			// coinBoost 0.5 give 1 x 1.2 x 1.5, shown as "x 1.8".
			string s = string.Format("x {0:F1}",coinFactor*(1f + PlayerPrefs.GetInt("upgradeLevel0",0)*0.1f)*(1f + PlayerPrefs.GetFloat("coinBoost",0f)));
			coinsMultipText2.text = s;
			coinsMultipText.text = s;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing counts or refreshes during the first three seconds of the level.
		if(Time.timeSinceLevelLoad < 3) 
			return;
		
		if(!isDead)
		{
			// Passive score is 5 points per second times scorebonus, e.g. 6.5 at 1.3; scoreFactor
			// is not applied here.
			currScore += 5f * scorebonus * Time.deltaTime;
			surviveTimeCounter += Time.deltaTime;
			noBumpTimeCounter += Time.deltaTime;
			
			if(Controls.instance.currX < -0.5f)
			{
				totalLeftLaneCounter += Time.deltaTime;
				currentLeftLaneCounter += Time.deltaTime;
			}
			else
			{
				currentLeftLaneCounter = 0;
			}
		}
		else
		{
			takedownParticle.Clear();
			reversedTakedownParticle.Clear();
			nearMissParticle.Clear();
			if (newHighScorePopup != null)
            	newHighScorePopup.SetActive(false);
		}
		
		// Truncated comparison rebuilds the label string only when the whole number changes.
		if(prevScore != (int)currScore)
		{
			prevScore = (int)currScore;
			scoreText.text = prevScore.ToString();
						
			// Fires once, when the run first passes the stored scoreTotal. The popup is destroyed
			// after 3 seconds, after which Unity's null comparison stops further access.
			if (newHighScorePopup != null && !newHSshown && prevScore > PlayerPrefs.GetInt("scoreTotal",0))
			{
				newHSshown = true;
				newHighScorePopup.SetActive(true);
				Destroy(newHighScorePopup, 3.0f);
				newHighScoreSound.Play();
			}
		}
		
		// The refresh is triggered by the whole part of currCoins; the text shown is coinsCounter.
		if(prevCoins != (int)currCoins)
		{
			prevCoins = (int)currCoins;			
			coinsText.text = coinsCounter.ToString();
		}
	}
	
  	public enum scoreEvent {Takedown,ReversedTakedown,NearMiss}
	
	public void AddScore(float score, scoreEvent particle)
	{
		if(isDead) 
			return;
		
		// Event score is multiplied by scorebonus and the car's scoreFactor; 100 at 1.3 and 1.5
		// adds 195.
		score *= scorebonus;
		
		currScore += score*scoreFactor;
		
		switch(particle)
		{
			case scoreEvent.Takedown: takedownParticle.Emit(1); break;
			case scoreEvent.ReversedTakedown: reversedTakedownParticle.Emit(1); break;
			case scoreEvent.NearMiss: nearMissParticle.Emit(1); break;
		}
		
		// A new random event sound starts only after the previous one finishes, so quick events
		// don't cut it off.
		if(!audio.isPlaying) 
		{
			audio.clip = eventSounds[Random.Range(0,eventSounds.Count)];
			audio.Play();
		}
		
	}
	
	public void AddScore(float score)
	{
		if(isDead) 
			return;
		
		score *= scorebonus;

		currScore += score*scoreFactor;
	}
	
	public void AddCoins(float coins)
	{
		if(isDead) 
			return;
		
		// coinBoost adds a fraction of the coins before coinFactor; 10 coins with boost 0.5 and
		// factor 2 add 30.
		currCoins += (coins + PlayerPrefs.GetFloat("coinBoost",0f)* coins) * coinFactor;
	}
	
	public void AddRevive(float revives)
	{
		if(isDead) 
			return;

		currRevives += revives;
		// Saved at once, truncated to int.
		PlayerPrefs.SetInt("revivesTotal", (int)currRevives);
	}
	
	void OnDestroy()
	{
		// Float timers are truncated to whole seconds before being added. These writes must come
		// before UpdateAchievements, which reads the new totals.
		PlayerPrefs.SetInt("statsSurviveTimeCounter", (int)surviveTimeCounter + PlayerPrefs.GetInt("statsSurviveTimeCounter",0));
		PlayerPrefs.SetInt("statsTotalLeftLaneCounter",(int)totalLeftLaneCounter + PlayerPrefs.GetInt("statsTotalLeftLaneCounter",0));
		PlayerPrefs.SetInt("statsTakedownCounter",takedownCounter + PlayerPrefs.GetInt("statsTakedownCounter",0));
		PlayerPrefs.SetInt("statsNearMissCounter",nearMissCounter + PlayerPrefs.GetInt("statsNearMissCounter",0));
		PlayerPrefs.SetInt("statsCoinsCounter",coinsCounter + PlayerPrefs.GetInt("statsCoinsCounter",0));
		PlayerPrefs.SetInt("statsBarrelsHitCounter",barrelsHitCounter + PlayerPrefs.GetInt("statsBarrelsHitCounter",0));
		
		UpdateAchievements();
		
		Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("Score", ((int)currScore).ToString());
		data.Add("Rank", PlayerPrefs.GetInt("rankTotal").ToString());
		data.Add("Coins", ((int)currCoins).ToString());
		data.Add("surviveTimeCounter", ((int)(surviveTimeCounter)).ToString());
		data.Add("totalLeftLaneCounter", ((int)(totalLeftLaneCounter)).ToString());
		data.Add("takedownCounter", (takedownCounter).ToString());
		data.Add("nearMissCounter", (nearMissCounter).ToString());
		data.Add("coinsCounter", (coinsCounter).ToString());
        data.Add("TiltOnOff", PlayerPrefs.GetInt("tilt",0).ToString());
        data.Add("Car", PlayerPrefs.GetInt("currCar",0).ToString());

        // One GameStats event per Stats destruction, with run values and a few saved settings.
        FlurryAndroid.logEvent("GameStats",data);
	}
	
	public void UpdateAchievements()
	{
		// Thresholds apply to lifetime totals, and survival time is in seconds, so 7200 is two
		// hours. Every met threshold is reported again at 100 on each call.
		if(PlayerPrefs.GetInt("statsSurviveTimeCounter",0) >= 7200)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_1__,100);
		if(PlayerPrefs.GetInt("statsSurviveTimeCounter",0) >= 18000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_2__,100);
		if(PlayerPrefs.GetInt("statsSurviveTimeCounter",0) >= 36000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_3__,100);
		
		if(PlayerPrefs.GetInt("statsTotalLeftLaneCounter",0) >= 3600)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_4__,100);	
		if(PlayerPrefs.GetInt("statsTotalLeftLaneCounter",0) >= 10800)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_5__,100);	
	
		if(PlayerPrefs.GetInt("statsTakedownCounter",0) >= 100)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_6__,100);	
		if(PlayerPrefs.GetInt("statsTakedownCounter",0) >= 1000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_7__,100);	
		if(PlayerPrefs.GetInt("statsTakedownCounter",0) >= 5000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_8__,100);	
	
		if(PlayerPrefs.GetInt("statsNearMissCounter",0) >= 100)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_9__,100);	
		if(PlayerPrefs.GetInt("statsNearMissCounter",0) >= 1000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_10__,100);	

		if(PlayerPrefs.GetInt("statsCoinsCounter",0) >= 500)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_11__,100);		
		if(PlayerPrefs.GetInt("statsCoinsCounter",0) >= 3000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_12__,100);			
		if(PlayerPrefs.GetInt("statsCoinsCounter",0) >= 10000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_13__,100);

		if(PlayerPrefs.GetInt("statsBarrelsHitCounter",0) >= 100)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_14__,100);	
		if(PlayerPrefs.GetInt("statsBarrelsHitCounter",0) >= 1000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_15__,100);			


		if(PlayerPrefs.GetInt("rankTotal",0) >= 5)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_16__,100);	
		if(PlayerPrefs.GetInt("rankTotal",0) >= 25)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_17__,100);	
		if(PlayerPrefs.GetInt("rankTotal",0) >= 50)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_18__,100);	
		if(PlayerPrefs.GetInt("rankTotal",0) >= 75)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_19__,100);	
		
		if(PlayerPrefs.GetInt("scoreTotal",0) >= 100000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_20__,100);	
		if(PlayerPrefs.GetInt("scoreTotal",0) >= 250000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_21__,100);	
		if(PlayerPrefs.GetInt("scoreTotal",0) >= 500000)
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_22__,100);				
	
		// Leaderboards get lifetime totals, not this run's numbers.
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsTakedownCounter",0),AdrenalineRushSocialScript.__ID_LEADERBOARD_3__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsNearMissCounter",0),AdrenalineRushSocialScript.__ID_LEADERBOARD_4__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsCoinsCounter",0),AdrenalineRushSocialScript.__ID_LEADERBOARD_5__);
		
	}
}
