using UnityEngine;

public class Bird : MonoBehaviour {

	//przechowuje informacje o tym jak ma chodzic ptak
	private float sideSpeed;



	void Start () 
	{
		//co czwarty ptak nie powinien sie pojawic
		gameObject.SetActive(Random.Range(0,4) != 0);

		sideSpeed = Random.Range(-2.0f,1.0f);
	}

	// Update is called once per frame
	void Update () 
	{
		//ruch ptaka w bok
		transform.Translate(Vector3.right * sideSpeed * Time.deltaTime);
	}
}
