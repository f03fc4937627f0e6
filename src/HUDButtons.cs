/*
 * Runs the in-race HUD. Start fills two power-up slots from the PickUps slot choices and counts,
 * and shows or hides the pickup icons. After the run's first three seconds, Update fades the panel
 * in, checks the pause key and refreshes the buttons each frame. Each power button spends one use
 * from its slot's count and, outside the second tutorial, from the saved PickUps count. Awake
 * publishes the component through the static instance.
 */
using UnityEngine;

public class HUDButtons : MonoBehaviour {

	public static HUDButtons instance;
	public GameObject PausePanel;
	
	public UILabel power1Amount;
	public UILabel power2Amount;
	
	public GameObject p1Button;
	public GameObject p1ButtonGray;
	public GameObject p2Button;
	public GameObject p2ButtonGray;
	
	public bool isTutorial;
	public bool isTutorial2;
	
	public UISprite p1Sprite;
	public UISprite p2Sprite;
	
	public GameObject magnetIcon;
	public GameObject removeOilIcon;
	public GameObject scoreMultiIcon;
	
	public GameObject takedownTut;
	
	private UIPanel mainPanel;
	private bool active;
	/// <summary>
	/// Uses left in each slot, as shown on its label; index 0 is the first slot and 1 the second.
	/// </summary>
	private int[] amount = new int[2];
	/// <summary>
	/// Power-up kind in each slot: 0 is nitro (power1 sprites), 1 is slow motion (power3 sprites),
	/// and -1 is an empty slot that shows no button.
	/// </summary>
	private int[] selected = new int[]{-1, -1};
	
	private void OnApplicationFocus(bool hasFocus)
	{
		// Losing focus opens the pause menu, but PauseButton does nothing once the player is dead.
		if(!hasFocus)
			PauseButton();
	}
	
	private void Awake()
	{
		instance = this;
	}

	private void Start () 
	{
		if(magnetIcon != null)
			magnetIcon.SetActive(PickUps.instance.magnetAmount > 0);
		
		if(removeOilIcon != null)
			removeOilIcon.SetActive(PickUps.instance.removeOilAmount > 0);
		
		if(scoreMultiIcon != null)
			scoreMultiIcon.SetActive(PickUps.instance.scoreMultiAmount > 0);
		
		selected[0] = PickUps.instance.slots[0];
		selected[1] = PickUps.instance.slots[1];
		// The first tutorial empties both slots, and the second then forces slot one to nitro, so
		// with both flags set slot one still ends up as nitro.
		if(isTutorial)
			selected[0] = selected[1] = -1;
		
		if(isTutorial2)
			selected[0] = 0;
		
		UIImageButton p1ImageButton = p1Button.GetComponent<UIImageButton>();
		UISprite p1GraySprite = p1ButtonGray.GetComponent<UISprite>();
		UIImageButton p2ImageButton = p2Button.GetComponent<UIImageButton>();
		UISprite p2GraySprite = p2ButtonGray.GetComponent<UISprite>();
		
		if(selected[0] == 0)
		{
			p1ImageButton.normalSprite = p1ImageButton.hoverSprite = "power1";
			p1ImageButton.pressedSprite = "power1_b";
			p1GraySprite.spriteName = "power1_c";
			p1Sprite.spriteName = "power1";
			
			amount[0] = PickUps.instance.nitroAmount;
			if(isTutorial2) amount[0] = 1;
			power1Amount.text = amount[0].ToString();
			if(amount[0] == 0)
				power1Amount.text = string.Empty;
		}
		else if(selected[0] == 1)
		{
			p1ImageButton.normalSprite = p1ImageButton.hoverSprite = "power3";
			p1ImageButton.pressedSprite = "power3_b";
			p1GraySprite.spriteName = "power3_c";
			p1Sprite.spriteName = "power3";
			
			amount[0] = PickUps.instance.slowmoAmount;
			power1Amount.text = amount[0].ToString();
			if(amount[0] == 0)
				power1Amount.text = string.Empty;
		}
		
		if(selected[1] == 0)
		{
			p2ImageButton.normalSprite = p2ImageButton.hoverSprite = "power1";
			p2ImageButton.pressedSprite = "power1_b";
			p2GraySprite.spriteName = "power1_c";
			p2Sprite.spriteName = "power1";
			
			amount[1] = PickUps.instance.nitroAmount;
			power2Amount.text = amount[1].ToString();
			if(amount[1] == 0)
				power2Amount.text = string.Empty;
		}
		else if(selected[1] == 1)
		{
			p2ImageButton.normalSprite = p2ImageButton.hoverSprite = "power3";
			p2ImageButton.pressedSprite = "power3_b";
			p2GraySprite.spriteName = "power3_c";
			p2Sprite.spriteName = "power3";
			
			amount[1] = PickUps.instance.slowmoAmount;
			power2Amount.text = amount[1].ToString();
			if(amount[1] == 0)
				power2Amount.text = string.Empty;
		}
	}
	
	private void OnEnable()
	{
		mainPanel = GetComponent<UIPanel>();
		// Each enable, including a return from the pause menu, restarts the fade from transparent
		// and sets time to a quarter speed before giving TimeManager a target of 1.
		mainPanel.alpha = 0f;
		
		if(TimeManager.instance != null)
		{
			TimeManager.instance.SetTimeScale(0.25f);
			TimeManager.instance.SetTarget(1f, 1f);
		}
    }
	
	private void Update () 
	{
		// Pause input, fading and button checks all wait until the PlayerInit timer reaches 3
		// seconds.
		if(PlayerInit.instance.timer < 3f)
			return;
		
		if(Input.GetKeyDown(KeyCode.Escape))
			PauseButton();
		
		// The panel fades in at 3 alpha per second of scaled time, about a third of a second at
		// normal speed, and it is held hidden while the player is dead.
		if(Stats.instance.isDead)
			mainPanel.alpha = 0f;
		else
			mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * Time.deltaTime);
		
		CheckButtonsActive();
		
		// This runs every frame. While an oil-removal pickup is owned, any friction that differs
		// from the default calls OilStop and reports an achievement.
		if(PickUps.instance.removeOilAmount > 0 && Controls.instance.frictionFactor != Controls.instance.defaultFrictionFactor)
		{
			PickUps.instance.OilStop();
			SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_29__,100);
		}
	}
	
	/// <summary>
	/// Decides for each slot whether the live button or its gray copy shows. Nitro is usable unless
	/// the super shield is on, slow motion only once slowmoTimer is at 0 or below, and an empty
	/// slot never is. For example, with slow motion, 2 uses and slowmoTimer at 0.5, the live button
	/// hides and the gray one shows; at 0 uses both hide.
	/// </summary>
	private void CheckButtonsActive()
	{
		switch(selected[0])
		{
		case 0: 
			active = !PickUps.instance.IsSuperShieldActive();
			break;
		case 1: 
			active = PickUps.instance.slowmoTimer <= 0;
			break;
		default:
			active = false;
			break;
		}
		// The second tutorial skips the special and speed-up checks that block the button in
		// normal play.
		if(isTutorial2) 
			active = amount[0] > 0 && active;
		else
			active = amount[0] > 0 && active && !SpecialsManager.instance.IsSpecialRunning()
				&& !TrackBuilder.instance.IsSpeedUp();
		
		p1Button.SetActive(active);
		// The gray button means the slot is filled and stocked but blocked; an empty slot or zero
		// stock shows neither button.
		p1ButtonGray.SetActive(!active && selected[0] != -1 && amount[0] > 0);
		
		switch(selected[1])
		{
		case 0: 
			active = !PickUps.instance.IsSuperShieldActive();
			break;
		case 1: 
			active = PickUps.instance.slowmoTimer <= 0;
			break;
		default:
			active = false;
			break;
		}
		if(isTutorial2) 
			active = amount[1] > 0 && active;
		else
			active = amount[1] > 0 && active && !SpecialsManager.instance.IsSpecialRunning()
				&& !TrackBuilder.instance.IsSpeedUp();
		
		p2Button.SetActive(active);
		p2ButtonGray.SetActive(!active && selected[1] != -1 && amount[1] > 0);
	}
	
	/// <summary>
	/// Ignored once dead. Otherwise it pauses the music, raises the pause event and swaps this HUD
	/// for the pause panel.
	/// </summary>
	public void PauseButton()
	{
		if(Stats.instance.isDead) return;
		
		Music.instance.Pause();
		GameEvents.OnPause();
		
		NGUITools.SetActive(PausePanel, true);
		NGUITools.SetActive(gameObject, false);
    }
	
	/// <summary>
	/// Spends one use of slot one. Nitro starts through NitroStart(true). Outside the second
	/// tutorial the saved nitroAmount drops by one and is written to PlayerPrefs at once; in that
	/// tutorial a praise cue plays instead. Slow motion always spends saved stock.
	/// </summary>
	private void Power1Button()
	{
		if(amount[0] > 0)
		{
			switch(selected[0])
			{
			case 0: 
				PickUps.instance.NitroStart(true);
				if(!isTutorial2)
				{
					PickUps.instance.nitroAmount--;
					PlayerPrefs.SetInt("nitroAmount", PickUps.instance.nitroAmount);
					
					SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_28__,100);
					FlurryAndroid.logEvent("UseShieldBoost");
				}
				else
				{
					TutGoodJob.instance.Play();
				}
				break;
			case 1: 
				PickUps.instance.SlowmoStart();
				PickUps.instance.slowmoAmount--;
				PlayerPrefs.SetInt("slowmoAmount", PickUps.instance.slowmoAmount);
				
				SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_30__,100);
				FlurryAndroid.logEvent("UseSlowmoBoost");
				break;
			}
			
			// The slot count drops in every case, so after the tutorial's single use the button
			// disappears.
			amount[0]--;
			power1Amount.text = amount[0].ToString();
			if(amount[0] == 0)
				power1Amount.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Works like Power1Button for slot two, without the tutorial branch.
	/// </summary>
	private void Power2Button()
	{
		if(amount[1] > 0)
		{
			switch(selected[1])
			{
			case 0: 
				PickUps.instance.NitroStart(true);
				PickUps.instance.nitroAmount--;
				PlayerPrefs.SetInt("nitroAmount", PickUps.instance.nitroAmount);
				
				SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_28__,100);
				FlurryAndroid.logEvent("UseShieldBoost");
				break;
			case 1: 
				PickUps.instance.SlowmoStart();
				PickUps.instance.slowmoAmount--;
				PlayerPrefs.SetInt("slowmoAmount", PickUps.instance.slowmoAmount);
				
				SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_30__,100);
				FlurryAndroid.logEvent("UseSlowmoBoost");
				break;
			}
			
			amount[1]--;
			power2Amount.text = amount[1].ToString();
			if(amount[1] == 0)
				power2Amount.text = string.Empty;
		}
	}
}
