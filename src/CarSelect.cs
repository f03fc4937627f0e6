/*
 * Drives the car-selection screen. OnEnable resets the viewed car to the saved one, points the
 * menu camera at this screen and shows the selection marker. It also shows a button particle on
 * every car except the current one, plus the unlock hints. OnDisable hides all of these. Each
 * Select method sets the viewed car, then sends SetActive with the Car menu type to a parent.
 */
using UnityEngine;

public class CarSelect : MonoBehaviour 
{
	public Transform camPoint;

	void OnEnable () 
	{
		// Re-reading the pref here discards any car that was browsed in Garage but left without
		// being unlocked.
		CarContainer.instance.currCar = PlayerPrefs.GetInt("currCar", 0);
		
		MenuCamera.instance.SetTarget(camPoint);
		CarContainer.instance.selectedParticle.gameObject.SetActive(true);
		
		for (int i=0; i < CarContainer.instance.carButtonParticle.Count; i++)
		{
			// The current car's button particle is hidden, and all others are shown.
			CarContainer.instance.carButtonParticle[i].SetActive(!(i == CarContainer.instance.currCar));
		}
		
		CarContainer.instance.ShowUnlocked();
	}
	
	void OnDisable()
	{
		CarContainer.instance.selectedParticle.gameObject.SetActive(false);
		
		for (int i=0; i < CarContainer.instance.carButtonParticle.Count; i++)
		{
			CarContainer.instance.carButtonParticle[i].SetActive(false);
		}
		CarContainer.instance.HideUnlocked();
	}
	
	/// <summary>
	/// Select1 through Select7 map to car indices 0 through 6. currCar is set before the message,
	/// because Garage reads it in its OnEnable.
	/// </summary>
	private void Select1()
	{
		CarContainer.instance.currCar = 0;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select2()
	{
		CarContainer.instance.currCar = 1;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select3()
	{
		CarContainer.instance.currCar = 2;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select4()
	{
		CarContainer.instance.currCar = 3;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select5()
	{
		CarContainer.instance.currCar = 4;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select6()
	{
		CarContainer.instance.currCar = 5;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
	
	private void Select7()
	{
		CarContainer.instance.currCar = 6;
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Car);
	}
}
