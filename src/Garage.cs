/*
 * Runs the garage screen for the viewed car. OnEnable registers the singleton and aims the spin
 * script and menu camera at that car's camPoints entry. UpdateButtons then picks one of three
 * states from PlayerPrefs: unlocked (modify and select), affordable (buy with coins), or neither
 * (store purchase and requirements). Buy spends coins and unlocks the car. OnDisable saves the
 * viewed car as current only if it is unlocked, and it closes every popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Garage : MonoBehaviour 
{
	public static Garage instance;
	public GameObject BuyButton;
	public GameObject BuyNowButton;
	public UILabel BuyNowLabel;
	public GameObject BuyButtonGray;
	public GameObject ModifyButton;
	public GameObject SelectButton;
	public List<GameObject> StatButtons;
	public GameObject SuperLadderButton;
	public List<UILabel> StatLabels;
	public List<Transform> camPoints;
	public UILabel reqCoinsLabel;
	public UILabel reqRankLabel;
	public GameObject ReqPanel;
	public GameObject ReqMoney;
	public List<GameObject> Popups;

	private RotateWithMouse spinScript;
	private int reqCoins;
	private int reqRank;

	private void Awake()
	{
		spinScript = GetComponentInChildren<RotateWithMouse>();
	}
	
	private void OnEnable()
	{
		// The instance is set on each enable, not in Awake.
		instance = this;
		spinScript.target = CarContainer.instance.cars[CarContainer.instance.currCar].transform;
		spinScript.camPoint = camPoints[CarContainer.instance.currCar];

		MenuCamera.instance.SetTarget(camPoints[CarContainer.instance.currCar]);
		
		UpdateButtons();
	}
	
	private void OnDisable()
	{
		if (PlayerPrefs.GetInt("isCarUnlocked"+CarContainer.instance.currCar, 0) == 1)
		{
			PlayerPrefs.SetInt("currCar", CarContainer.instance.currCar);
		}
		
		for (int i=0; i<Popups.Count; i++)
		{
			Popups[i].SetActive(false);
		}
	}
	
	public void UpdateButtons()
	{
		for (int i=0; i<StatButtons.Count; i++)
		{
			// Shows the stat buttons whose index is below the car index. For example, car 3 shows
			// the first three.
			StatButtons[i].SetActive(i < CarContainer.instance.currCar);
		}
		
		// The super ladder button appears from car index 4 upward.
		SuperLadderButton.SetActive(CarContainer.instance.currCar >= 4);
		
		// The coin factor is shown with one decimal, for example 1.5.
		StatLabels[0].text = string.Format("{0:0.0}", CarStats.coinFactor[CarContainer.instance.currCar]);
		StatLabels[1].text = CarStats.scoreFactor[CarContainer.instance.currCar].ToString();
		
		reqCoins = CarStats.carCost[CarContainer.instance.currCar];
		reqRank = CarStats.carRank[CarContainer.instance.currCar];
		
		reqCoinsLabel.text = reqCoins.ToString();
		reqRankLabel.text = reqRank.ToString();
		
		// Car 0 has no store product, so its BuyNow label is left unchanged.
		if (CarContainer.instance.currCar > 0)
		{
			BuyNowLabel.text = BillingManager.instance.price["car"+CarContainer.instance.currCar];
		}

		if (PlayerPrefs.GetInt("isCarUnlocked"+CarContainer.instance.currCar, 0) == 1)
		{
			ModifyButton.SetActive(true);
			SelectButton.SetActive(true);
			
			ReqPanel.SetActive(false);
			ReqMoney.SetActive(false);
			
			BuyButton.SetActive(false);
			BuyNowButton.SetActive(false);
			BuyButtonGray.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("coinsTotal", 0) >= reqCoins && PlayerPrefs.GetInt("rankTotal", 1) >= reqRank)
		{
			ModifyButton.SetActive(false);
			SelectButton.SetActive(false);
			BuyButton.SetActive(true);
			
			BuyNowButton.SetActive(false);
			
			ReqPanel.SetActive(false);
			ReqMoney.SetActive(true);
			
			BuyButtonGray.SetActive(false);
		}
		else
		{
			ModifyButton.SetActive(false);
			SelectButton.SetActive(false);
			BuyButton.SetActive(false);
			
			// The store purchase is hidden in AmazonPPD mode.
			BuyNowButton.SetActive(!(PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD));
			
			// The rank panel appears only when the rank is short, while the cost panel is shown
			// either way.
			ReqPanel.SetActive(PlayerPrefs.GetInt("rankTotal", 1) < reqRank);
			ReqMoney.SetActive(true);
			
			BuyButtonGray.SetActive(true);
		}
	}
	
	private void Modify()
	{
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.ModifyCar);
	}
	
	#region popups
	private void Pop1()
	{
		Popups[0].SetActive(true);
	}
	
	private void Pop2()
	{
		Popups[1].SetActive(true);
	}
	
	private void Pop3()
	{
		Popups[2].SetActive(true);
	}
	
	private void Pop4()
	{
		Popups[3].SetActive(true);
	}
	
	private void Pop5()
	{
		Popups[4].SetActive(true);
	}
	
	private void Pop6()
	{
		Popups[5].SetActive(true);
	}
	
	private void Pop7()
	{
		Popups[6].SetActive(true);
	}
	#endregion
	
	private void BuyNow()
	{
		BillingManager.instance.purchaseProduct("car"+CarContainer.instance.currCar);
	}
	
	private void Buy()
	{
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		// Buy does not check the balance itself. The button is shown only in the affordable state.
		PlayerPrefs.SetInt("coinsTotal", coins - CarStats.carCost[CarContainer.instance.currCar]);
		PlayerPrefs.SetInt("isCarUnlocked"+CarContainer.instance.currCar,1);
		// Hides the cover at once; CarContainer.Update also keeps it off from now on, based on the
		// unlock pref.
		CarContainer.instance.covers[CarContainer.instance.currCar].SetActive(false);
		FlurryAndroid.logEvent("BuyCar" + CarContainer.instance.currCar);
		
		// Redraws the buttons so the screen switches to the unlocked state.
		UpdateButtons();
	}
	
	private void Select()
	{
		// Sends the Back message upwards twice in a row.
		SendMessageUpwards("Back");
		SendMessageUpwards("Back");
	}
}
