/*
 * Sets demo mode, then loads Splash once submitted text equals password.
 */
using UnityEngine;

public class Lock : MonoBehaviour {
	public string password;
	
	void Start () {
		Main.isDemoVersion = true;
	}
	void OnSubmit( string val ) {
		if(val == password){
			Application.LoadLevel("Splash");
		}
	}
}
