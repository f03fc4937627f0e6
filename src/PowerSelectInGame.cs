/*
 * Runs the pre-run boost shop while the game plays in slow motion. Start reads whether the second
 * slot is unlocked, fills the price labels and closes at once in the tutorial. Update runs on real
 * time, keeps the game slowed, slides the info panel and calls Play after four idle seconds. Each
 * Select method spends PlayerPrefs coins and calls its Buy method, or asks BillingManager for the
 * product when coins are short. PickUps.slots holds -1 for empty, 0 for shield (nitroAmount) and 1
 * for slowmo.
 */
using UnityEngine;

public class PowerSelectInGame : MonoBehaviour {
	
	public static PowerSelectInGame instance;
	
	public GameObject HUDPanel;
	public GameObject slotReq;
	public UILabel coinsTotalText;
	public UISprite slot1;
	public UISprite slot2;
	public UISprite amountNitro;
	public UISprite amountSlowmo;
	public UILabel nitroCostLabel;
	public UILabel slowmoCostLabel;
	public UILabel removeOilcostLabel;
	public UILabel scoreMultiCostLabel;
	public UILabel magnetCostLabel;
	public UILabel headstartCostLabel;
	public Transform InfoPanel;	
	
	public GameObject RemoveOilObj;
	public GameObject ScoreMultiObj;
	public GameObject MagnetObj;
	public GameObject HeadstartObj;
	public GameObject ShieldObj;
	public GameObject SlowmoObj;
	
	public ParticleSystem LeftSlotParticle;
	public ParticleSystem RightSlotParticle;
	public ParticleSystem RemoveOilTapParticle;
	public ParticleSystem ScoreMultiTapParticle;
	public ParticleSystem MagnetTapParticle;
	public ParticleSystem HeadstartTapParticle;
	
	/// <summary>
	/// True once rankTotal reaches 10; without it only slots[0] may receive a boost here.
	/// </summary>
	bool slotUnlocked;
	
    /// <summary>
    /// Prices in coins, compared with the coinsTotal PlayerPrefs value.
    /// </summary>
    int nitroCost = 1000;
    int slowmoCost = 200;
    int removeOilCost = 500;
    int scoreMultiCost = 300;
    int magnetCost = 300;
    int headstartCost = 200;
	
	/// <summary>
	/// Holds a timestamp between frames and the real seconds elapsed during Update.
	/// </summary>
	float deltaTime;
	/// <summary>
	/// Real seconds since the last interaction; every Select and Buy resets it.
	/// </summary>
	float timer;
	bool infoActive;
	Vector3 infoStartPos;
	float aspectRatio;
	
	void Awake(){
		instance = this;
	}
	void Start () {
		aspectRatio = (float)Screen.width/Screen.height;
		infoStartPos = InfoPanel.localPosition;
		deltaTime = Time.realtimeSinceStartup;
		
		// The default rank of 1 keeps the slot locked for a new player.
		slotUnlocked = (PlayerPrefs.GetInt("rankTotal", 1) >= 10);
		slotReq.SetActive(!slotUnlocked);
		
		nitroCostLabel.text = nitroCost.ToString();
		slowmoCostLabel.text = slowmoCost.ToString();
		removeOilcostLabel.text = removeOilCost.ToString();
		scoreMultiCostLabel.text = scoreMultiCost.ToString();
		magnetCostLabel.text = magnetCost.ToString();
		headstartCostLabel.text = headstartCost.ToString();
		
		RefreshButtons();
		
		if (TrackBuilder.instance.isTutorial) {
			Play();
		}
	}
	
	void Update () {
		// Real time is used because the time scale here is 0.1 or 0.01. A gap of a second or more,
		// such as after a pause, is not added to the timer.
		deltaTime = Time.realtimeSinceStartup - deltaTime;
		
		RefreshButtons();
		if (deltaTime < 1f) {
			timer += deltaTime;
		}
		
		if (infoActive) {
			
            // With the info panel open the game nearly stops and the timer stays at zero, so the
            // shop cannot close on its own.
            TimeManager.instance.SetTimeScale(0.01f);
			Movement.instance.speed = 0.01f;
			timer = 0;
			
			// The offset scales with the aspect ratio: at 16:9 it is about 1.78 × 650 ≈ 1156
			// units, crossed at 2000 units per real second in about 0.58 s.
			InfoPanel.localPosition = Vector3.MoveTowards(InfoPanel.localPosition, infoStartPos + Vector3.right * aspectRatio * 650f, 2000f * deltaTime);
			
			
		}
		else {
			
			TimeManager.instance.SetTimeScale(0.1f);
			Movement.instance.speed = Movement.instance.minSpeed;
			InfoPanel.localPosition = Vector3.MoveTowards(InfoPanel.localPosition, infoStartPos, 2000f * deltaTime);
		
		}
		
		if (timer > 4f){
			Play();
		}
		
		deltaTime = Time.realtimeSinceStartup;
	}

    void Play(){
        NGUITools.SetActive(HUDPanel, true);
        NGUITools.SetActive(gameObject, false);
	}
	
	void Info(){
		infoActive = !infoActive;
	}

    /// <summary>
    /// Runs every frame to put owned boosts into free slots, hide sold-out buttons and update the
    /// sprites and coin label. Shield tries the left slot first and slowmo the right first. The
    /// conditions keep either boost from holding both slots.
    /// </summary>
    void RefreshButtons(){
        if (PickUps.instance.nitroAmount > 0)
        {
            if (PickUps.instance.slots[0] == -1 && PickUps.instance.slots[1] != 0)
            {
                PickUps.instance.slots[0] = 0;
				LeftSlotParticle.Play();
			}
            else if (PickUps.instance.slots[1] == -1 && PickUps.instance.slots[0] != 0 && slotUnlocked)
            {
                PickUps.instance.slots[1] = 0;
				RightSlotParticle.Play();
			}
			
			// Five is the cap; SelectShield buys nothing beyond it.
			if (PickUps.instance.nitroAmount == 5) {
				ShieldObj.SetActive(false);
			}
			// With a single slot, owning shield hides slowmo and owning slowmo hides shield.
			if (!slotUnlocked) {
				SlowmoObj.SetActive(false);
			}
        }
        if (PickUps.instance.slowmoAmount > 0)
        {
            if (PickUps.instance.slots[1] == -1 && PickUps.instance.slots[0] != 1 && slotUnlocked)
            {
                PickUps.instance.slots[1] = 1;
				RightSlotParticle.Play();
			}
            else if (PickUps.instance.slots[0] == -1 && PickUps.instance.slots[1] != 1)
            {
                PickUps.instance.slots[0] = 1;
				LeftSlotParticle.Play();
			}
			
			if (PickUps.instance.slowmoAmount == 5) {
				SlowmoObj.SetActive(false);
			}
			if (!slotUnlocked) {
				ShieldObj.SetActive(false);
			}
        }

        if (PickUps.instance.slots[0] == -1) slot1.spriteName = "power_empty";
        else if (PickUps.instance.slots[0] == 0) slot1.spriteName = "power1";
        else if (PickUps.instance.slots[0] == 1) slot1.spriteName = "power3";

        if (PickUps.instance.slots[1] == -1) slot2.spriteName = "power_empty";
        else if (PickUps.instance.slots[1] == 0) slot2.spriteName = "power1";
        else if (PickUps.instance.slots[1] == 1) slot2.spriteName = "power3";

        // For example, three shields select the sprite "boost_count_3".
        amountNitro.spriteName = "boost_count_" + PickUps.instance.nitroAmount;
        amountSlowmo.spriteName = "boost_count_" + PickUps.instance.slowmoAmount;
		
		// Reread every frame so coin changes from any purchase show at once.
		coinsTotalText.text = PlayerPrefs.GetInt("coinsTotal", 0).ToString();
    }

    /// <summary>
    /// The public Buy methods apply the effect without charging; the Select methods deduct coins
    /// before calling them.
    /// </summary>
    public void BuyHeadstart()
    {
		timer = 0;
		
		Stats.instance.AddScore(2000);
        TrackBuilder.instance.Headstart();
		
		HeadstartObj.SetActive(false);
		HeadstartTapParticle.Play();
    }

    void SelectHeadstart()
    {
		
        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        // On AmazonPPD a coin shortfall does nothing instead of opening a purchase.
        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < headstartCost)
        {
            return;
        }

        if (coinsTotal >= headstartCost)
        {
            PlayerPrefs.SetInt("coinsTotal", coinsTotal - headstartCost);

            BuyHeadstart();
            FlurryAndroid.logEvent("BuyHeadstart");
        }
        else
        {
            timer = 0;
            BillingManager.instance.purchaseProduct("boost_headstart");
        }
    }
	
    public void BuyShield()
    {
		timer = 0;
        // Fills shield stock to the cap of 5. It takes the left slot if empty, otherwise the right
        // one when the left holds something else and the right is empty.
        PickUps.instance.nitroAmount = 5;
        if (PickUps.instance.slots[0] == -1) {
			PickUps.instance.slots[0] = 0;
			LeftSlotParticle.Play();
		}
      	else if (PickUps.instance.slots[0] != 0 && PickUps.instance.slots[1] == -1) {
          	PickUps.instance.slots[1] = 0;
			RightSlotParticle.Play();
      	}
      	PlayerPrefs.SetInt("nitroAmount", PickUps.instance.nitroAmount);
    }

    void SelectShield()
    {
        if (PickUps.instance.nitroAmount == 5)
        {
            return;
        }

        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < nitroCost)
        {
            return;
        }

        if (coinsTotal >= nitroCost)
        {
			timer = 0;

			// With existing stock the shield already has a slot, so only count and coins change.
			// If no slot is free, nothing is charged, but the count is still saved and the event
			// logged.
			if (PickUps.instance.nitroAmount > 0)
			{
				PickUps.instance.nitroAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - nitroCost);
			}
			else if (PickUps.instance.slots[0] == -1)
			{
				PickUps.instance.slots[0] = 0;
				PickUps.instance.nitroAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - nitroCost);
				LeftSlotParticle.Play();
			}
			else if (PickUps.instance.slots[1] == -1 && slotUnlocked)
			{
				PickUps.instance.slots[1] = 0;
				PickUps.instance.nitroAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - nitroCost);
				RightSlotParticle.Play();
			}
			
			PlayerPrefs.SetInt("nitroAmount", PickUps.instance.nitroAmount);
            FlurryAndroid.logEvent("BuyShield");
        }
        else if (PickUps.instance.slots[0] == -1 || PickUps.instance.slots[0] == 0 || (slotUnlocked && (PickUps.instance.slots[1] == -1 || PickUps.instance.slots[1] == 0)))
        {
			timer = 0;
            BillingManager.instance.purchaseProduct("boost_shield");
        }
    }
	
    public void BuySlowmo()
    {
  		timer = 0;
        // Same as BuyShield, but the right slot is tried first.
        PickUps.instance.slowmoAmount = 5;
        if (PickUps.instance.slots[0] != 1 && PickUps.instance.slots[1] == -1) {
			PickUps.instance.slots[1] = 1;
			RightSlotParticle.Play();
		}
        else if (PickUps.instance.slots[0] == -1) {
			PickUps.instance.slots[0] = 1;
			LeftSlotParticle.Play();
		}
      	PlayerPrefs.SetInt("slowmoAmount", PickUps.instance.slowmoAmount);
    }

    void SelectSlowmo()
    {
        if (PickUps.instance.slowmoAmount == 5)
        {
            return;
        }

        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < slowmoCost)
        {
            return;
        }

        if (coinsTotal >= slowmoCost)
        {
			timer = 0;

			// Slowmo takes the right slot before the left, the opposite order to shield.
			if (PickUps.instance.slowmoAmount > 0)
			{
				PickUps.instance.slowmoAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - slowmoCost);
			}
			else if (PickUps.instance.slots[1] == -1 && slotUnlocked)
			{
				PickUps.instance.slots[1] = 1;
				PickUps.instance.slowmoAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - slowmoCost);
				RightSlotParticle.Play();
			}
			else if (PickUps.instance.slots[0] == -1)
			{
				PickUps.instance.slots[0] = 1;
				PickUps.instance.slowmoAmount++;
				PlayerPrefs.SetInt("coinsTotal", coinsTotal - slowmoCost);
				LeftSlotParticle.Play();
			}

            PlayerPrefs.SetInt("slowmoAmount", PickUps.instance.slowmoAmount);
            FlurryAndroid.logEvent("BuySlowmo");
        }
        else if (PickUps.instance.slots[0] == -1 || PickUps.instance.slots[0] == 1 || (slotUnlocked && (PickUps.instance.slots[1] == -1 || PickUps.instance.slots[1] == 1)))
        {
			timer = 0;
            BillingManager.instance.purchaseProduct("boost_slowmo");
        }
    }
	
	
    public void BuyRemoveOil()
    {
  		timer = 0;
		
        PickUps.instance.removeOilAmount++;
		
		RemoveOilObj.SetActive(false);
		RemoveOilTapParticle.Play();
    }

    void SelectRemoveOil()
    {
        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < removeOilCost)
        {
            return;
        }

        if (coinsTotal >= removeOilCost)
        {
            PlayerPrefs.SetInt("coinsTotal", coinsTotal - removeOilCost);

            BuyRemoveOil();
            FlurryAndroid.logEvent("BuyRemoveOil");
        }
        else
        {
            timer = 0;
            BillingManager.instance.purchaseProduct("boost_removeoil");
        }
    }
	
    public void BuyScoreMulti()
    {
  		timer = 0;
		
		// The 2000 bonus is added here only when the headstart button is inactive, as after
		// BuyHeadstart. Each call doubles scoreFactor.
		if (!HeadstartObj.activeInHierarchy) Stats.instance.AddScore(2000);
        Stats.instance.scoreFactor *= 2;
        PickUps.instance.scoreMultiAmount++;
		
		ScoreMultiObj.SetActive(false);
		ScoreMultiTapParticle.Play();
    }

    void SelectScoreMulti()
    {
        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < scoreMultiCost)
        {
            return;
        }

        if (coinsTotal >= scoreMultiCost)
        {
            PlayerPrefs.SetInt("coinsTotal", coinsTotal - scoreMultiCost);

            BuyScoreMulti();
            FlurryAndroid.logEvent("BuyScoreMulti");
        }
        else
        {
            timer = 0;
            BillingManager.instance.purchaseProduct("boost_scoremulti");
        }
    }
	
    public void BuyMagnet()
    {
  		timer = 0;
		
        // Each call doubles the duration, so a duration of 10 becomes 20, then 40.
        PickUps.instance.magnetDuration *= 2;
        PickUps.instance.magnetAmount++;
		
		MagnetObj.SetActive(false);
		MagnetTapParticle.Play();
    }

    void SelectMagnet()
    {
        int coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);

        if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD && coinsTotal < magnetCost)
        {
            return;
        }

        if (coinsTotal >= magnetCost)
        {
            PlayerPrefs.SetInt("coinsTotal", coinsTotal - magnetCost);

            BuyMagnet();
            FlurryAndroid.logEvent("BuyMagnet");
        }
        else
        {
            timer = 0;
            BillingManager.instance.purchaseProduct("boost_magnet");
        }
    }
}
