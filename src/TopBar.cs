/*
 * Keeps the top bar's labels in step with PlayerPrefs every frame, animating the coin total toward
 * the stored value instead of jumping to it.
 */
using UnityEngine;

public class TopBar : MonoBehaviour {
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	public UILabel revivesLabel;
	public UILabel rankLabel;
	
	public ParticleSystem particle;
	
	/// <summary>
	/// Displayed coin value; it starts at 0, so the bar counts up from zero each time this object
	/// is created.
	/// </summary>
	private int coins;
	private float timer;
	
	private int diff;
	
	void Update() {
		if(coins != PlayerPrefs.GetInt("coinsTotal", 0)) {
			timer = timer + Time.deltaTime;
			
			if(timer > 0.05f) {
				diff = PlayerPrefs.GetInt("coinsTotal", 0) - coins;
				
				// The particle plays only while the count is falling, and stops once the count
				// matches.
				if(diff < 0 && !particle.isPlaying) {
					particle.Play();
				}
				
				// The step matches the size of the gap and comes every 0.05 seconds: going from 0
				// to 2000 adds 1000 once, then 100 ten times, about 0.55 seconds in all.
				if(Mathf.Abs(diff) <= 10) {
					coins += diff > 0 ? 1 : -1;
				}
				else if(Mathf.Abs(diff) <= 100) {
					coins += diff > 0 ? 10 : -10;
				}
				else if(Mathf.Abs(diff) <= 1000) {
					coins += diff > 0 ? 100 : -100;
				}
				else if(Mathf.Abs(diff) <= 10000) {
					coins += diff > 0 ? 1000 : -1000;
				}
				else {
					coins += diff > 0 ? 10000 : -10000;
				}
				
				timer = 0f;
			}
		} else {
			timer = 0f;
			particle.Stop();
		}
		
		scoreLabel.text = PlayerPrefs.GetInt("scoreTotal", 0).ToString();
		coinsLabel.text = coins.ToString();
		revivesLabel.text = PlayerPrefs.GetInt("revivesTotal", 3).ToString();
		rankLabel.text = PlayerPrefs.GetInt("rankTotal", 1).ToString();
	}
}
