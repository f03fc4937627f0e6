/*
 * Holds the menu's car models as a singleton and redraws them from PlayerPrefs each frame. The
 * selection marker sits on the saved current car, body colours come from the carColor keys, and
 * covers stay on locked cars. The public currCar field is the car being viewed, which can differ
 * from the saved currCar pref until Garage writes it back. The per-car lists are indexed by car,
 * so they must be at least as long as cars.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarContainer : MonoBehaviour 
{
	public static CarContainer instance;
	public List<GameObject> cars;
	public List<GameObject> bodys;
	public List<GameObject> covers;
	public Transform selectedParticle;
	public int currCar;
	public List<GameObject> selectedEffects;
	public List<GameObject> carButtonParticle;
	public List<GameObject> carUnlockedParticle;

	private void Awake()
	{
		instance = this;
		currCar = PlayerPrefs.GetInt("currCar", 0);
		// Car 0 is marked unlocked on every start, so the first car is always available.
		PlayerPrefs.SetInt("isCarUnlocked0",1);
	}
	
	private void Update()
	{
		// The marker follows the saved pref, not the currCar field, so browsing other cars does
		// not move it.
		selectedParticle.position = cars[PlayerPrefs.GetInt("currCar", 0)].transform.position;
		
		for (int i=0; i < cars.Count; i++)
		{
			selectedEffects[i].SetActive(i == PlayerPrefs.GetInt("currCar", 0));
			// Until a colour is chosen, the default colour index equals the car index. For
			// example, car 2 uses Colors.GetColor(2).
			bodys[i].renderer.material.color = Colors.GetColor(PlayerPrefs.GetInt("carColor"+i, i));
			covers[i].SetActive(PlayerPrefs.GetInt("isCarUnlocked"+i, 0) == 0);
		}
	}
	
	public void ShowUnlocked()
	{
		for (int i=0; i < carUnlockedParticle.Count; i++)
		{
			// Lights the particle on cars whose required rank has been reached but which are still
			// locked. Rank defaults to 1.
			carUnlockedParticle[i].SetActive(PlayerPrefs.GetInt("rankTotal", 1) >= CarStats.carRank[i] && PlayerPrefs.GetInt("isCarUnlocked"+i, 0) == 0);
		}
	}
	
	public void HideUnlocked()
	{
		for (int i=0; i < carUnlockedParticle.Count; i++)
		{
			carUnlockedParticle[i].SetActive(false);
		}
	}
}
