/*
 * Builds the player car in Awake from a resource prefab chosen by the saved car index, tints its
 * body and attaches a shadow blob. Revive restores game state after a death. Update drives the
 * police cars backward and hides them after 3 seconds.
 */
using UnityEngine;

public class PlayerInit : MonoBehaviour {
	
	public static PlayerInit instance;
	
	public Transform car;
	public Transform wheelsF, wheelsB;
	public Transform body;
	public GameObject shadowBlob;
	public GameObject policeCars;
	
	public int carID;
	
	public float timer;
	
	float defaultFov;

	public bool isTutorial;

	void Awake() {
		instance = this;
		
		carID = PlayerPrefs.GetInt ("currCar", 0);
		if (isTutorial) {
			// The tutorial loads car index 4 for its model. After setup carID becomes 0, so later
			// reads such as the oil factor use index 0.
			carID = 4;
		}

		// Prefab names are one-based: carID 0 loads "Car1".
		car = (Instantiate (Resources.Load ("Car" + (carID + 1), typeof(GameObject))) as GameObject).transform;
		car.parent = transform;
		car.localPosition = Vector3.zero;
		
		wheelsF = car.FindChild ("wheelsF");
		wheelsB = car.FindChild ("wheelsB");
		body = car.FindChild ("body");
		
		// With no saved colour, the colour index defaults to the car index.
		body.renderer.materials[0].color = Colors.GetColor (PlayerPrefs.GetInt ("carColor" + carID, carID));
		if (isTutorial) {
			body.renderer.materials[0].color = Colors.GetColor (6);
		}

		GameObject tshadow = Instantiate (shadowBlob) as GameObject;
		tshadow.transform.parent = car;

		transform.Translate (Vector3.right * 2);
		if (isTutorial) {
			carID = 0;
		}
	}
	
	// Use this for initialization
	void Start () {
		defaultFov = Camera.main.fieldOfView;
	}
	
	public void Revive () {
		// Restarting the timer at 0.1 restarts the police cars' 3-second display window.
		timer = 0.1f;
		Stats.instance.isDead = false;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.0105f;
		GetComponent<Controls> ().enabled = true;
		GetComponent<Controls>().Start();
		GetComponent<Movement> ().enabled = true;
		// Speed after reviving is capped at 6 below maxSpeed.
		Movement.instance.speed = Mathf.Min (Movement.instance.speed, Movement.instance.maxSpeed - 6);
		rigidbody.isKinematic = true;
		GetComponent<DeathCollision> ().enabled = true;
		SpecialsManager.instance.EndSpecials ();
		TrackBuilder.instance.InitPool ();
		TrackBuilder.instance.SetStartPosition ();
		Camera.main.fieldOfView = defaultFov;
		Adrenaline.instance.currPoints = 0;
		policeCars.transform.localPosition = Vector3.zero;
		policeCars.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		policeCars.transform.Translate (5 * -Vector3.forward * Time.deltaTime);	
		if (timer > 3) {
			policeCars.SetActive(false);
		}
	}
}
