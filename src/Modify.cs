/*
 * Paints the currently selected car for 50 coins. OnEnable aims the rotation script and the menu
 * camera at that car's entry in camPoints, which is indexed by car number, and the Color buttons
 * pass a colour index to SetColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Modify : MonoBehaviour {
	public List<Transform> camPoints;
	public ParticleSystem particle;
	
	private RotateWithMouse spinScript;
	
	void Awake() {
		spinScript = GetComponentInChildren<RotateWithMouse>();
	}
	
	void OnEnable() {
		spinScript.target = CarContainer.instance.cars[CarContainer.instance.currCar].transform;
		spinScript.camPoint = camPoints[CarContainer.instance.currCar];
		MenuCamera.instance.SetTarget(camPoints[CarContainer.instance.currCar]);
	}	
	
	void SetColor(int id) {
		int temp = PlayerPrefs.GetInt("coinsTotal", 0);
		// With fewer than 50 coins nothing is charged or changed.
		if(temp >= 50) {
			PlayerPrefs.SetInt("coinsTotal", temp - 50);
			FlurryAndroid.logEvent("RepaintCar");
			// The colour index is saved per car, under carColor plus the car index.
			PlayerPrefs.SetInt("carColor" + CarContainer.instance.currCar, id);
			CarContainer.instance.bodys[CarContainer.instance.currCar].renderer.materials[0].color = Colors.GetColor(id);
			// Clearing first restarts the burst in the new colour rather than mixing it with old
			// particles.
			particle.Clear();
			particle.startColor = Colors.GetColor(id);
			particle.Play();
		}
	}
	
	void Color1() {
		SetColor(0);
	}
	
	void Color2() {
		SetColor(1);
	}
	
	void Color3() {
		SetColor(2);
	}
	
	void Color4() {
		SetColor(3);
	}
	
	void Color5() {
		SetColor(4);
	}
	
	void Color6() {
		SetColor(5);
	}
	
	void Color7() {
		SetColor(6);
	}
	
	void Color8() {
		SetColor(7);
	}
	
	void Select() {
		// Sends Back twice to go up two levels in the panel history of an ancestor such as
		// MenuRoot.
		SendMessageUpwards("Back");
		SendMessageUpwards("Back");
	}
}
