/*
 * Tallies a finished run, counting coins and score up on screen while the panel fades in. On
 * enable it shows an ad, takes the run totals from Stats and shows the new-high-score label if the
 * score beats the stored scoreTotal. Update moves value from the current to the total fields in
 * shrinking steps, and Escape or ResumeButton opens NextWindow.
 */
using UnityEngine;

public class ScoreCount : MonoBehaviour {
	public GameObject NextWindow;
    public UILabel newHighScoreLabel;
    public GameObject newHighScoreStar;
	public UILabel coinsText;
	public UILabel scoreText;
	UIPanel mainPanel;
	float deltaTime;
	 
	int coinsTotal;
	int coinsCurrent;
	float coinsCounter;
	
	int scoreTotal;
	int scoreCurrent;
	float scoreCounter;
	
	void OnEnable () {
		mainPanel = GetComponent<UIPanel>();
		mainPanel.alpha = 0;
		deltaTime = Time.realtimeSinceStartup;
		
		AdsManager.instance.showRunAd();
		
		coinsCounter = 0;
		coinsTotal = 0;
		coinsCurrent = Stats.instance.coinsCounter;
		
		scoreCounter = 0;
		scoreTotal = 0;
		scoreCurrent = (int)Stats.instance.currScore;
        
        if (scoreCurrent > PlayerPrefs.GetInt("scoreTotal", 0))
        {

            newHighScoreLabel.text = LanguagePack.GetTranslatedString("TID_NEWHIGHSCORE");
            newHighScoreStar.SetActive(true);
        }
        else
        {

            newHighScoreLabel.text = "";
            newHighScoreStar.SetActive(false);
        }
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) ResumeButton();
		
		deltaTime = Time.realtimeSinceStartup - deltaTime;
		
		// Counters run on real time. The first step comes after a full second, then the reset to
		// 0.95 gives one step every 0.05 s.
		coinsCounter+=deltaTime;
		if (coinsCounter > 1 && coinsCurrent > 0) {
			// Each step is the largest of 1000, 100, 10 or 1 below the remainder: 1234 coins go
			// 1000, 100, 100, 10, 10, 10, then 1 four times.
			if (coinsCurrent > 1000) {
				coinsCurrent-=1000;
				coinsTotal+=1000;
			}
			else
			if (coinsCurrent > 100) {
				coinsCurrent-=100;
				coinsTotal+=100;
			}
			else
			if (coinsCurrent > 10) {
				coinsCurrent-=10;
				coinsTotal+=10;
			}
			else {
				coinsCurrent--;
				coinsTotal++;
			}
			coinsText.text = coinsTotal.ToString();
			coinsCounter = 0.95f;
		}
		
		scoreCounter+=deltaTime;
		if (scoreCounter > 1 && scoreCurrent > 0) {
			// Same stepping for score, with an extra 10000 tier.
			if (scoreCurrent > 10000) {
				scoreCurrent-=10000;
				scoreTotal+=10000;
			}
			else
			if (scoreCurrent > 1000) {
				scoreCurrent-=1000;
				scoreTotal+=1000;
			}
			else
			if (scoreCurrent > 100) {
				scoreCurrent-=100;
				scoreTotal+=100;
			}
			else
			if (scoreCurrent > 10) {
				scoreCurrent-=10;
				scoreTotal+=10;
			}
			else {
				scoreCurrent--;
				scoreTotal++;
			}
			scoreText.text = scoreTotal.ToString();
			scoreCounter = 0.95f;
		}
		
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * deltaTime);
		
		deltaTime = Time.realtimeSinceStartup;
		
        // cos(πt) has a two-second period, so alpha swings between -0.4 and 1.6.
        newHighScoreLabel.alpha = 0.6f + Mathf.Cos(3.141f * Time.realtimeSinceStartup);
	}

	void ResumeButton(){
		NGUITools.SetActive(NextWindow, true);
		NGUITools.SetActive(gameObject, false);
	}
}
