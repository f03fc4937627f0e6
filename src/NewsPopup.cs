/*
 * Plays an open animation for a frame. OnEnable saves the frame's resting scale and position,
 * squashes its Y scale to 1 and moves it to Y 75. Update grows it and slides it back, showing the
 * content panel only once it reaches rest. OnDisable restores the resting state so the next enable
 * saves the right values.
 */
using UnityEngine;

public class NewsPopup : MonoBehaviour {
	public Transform frame;
	public GameObject panel;
	
	private Vector3 scale;
	private Vector3 pos;
		
	void OnEnable() {
		scale = frame.localScale;
		pos = frame.localPosition;
		
		frame.localScale = new Vector3(frame.localScale.x, 1f, frame.localScale.z);
		frame.localPosition = new Vector3(frame.localPosition.x, 75f, frame.localPosition.z);
		
		panel.SetActive(false);
	}
	
	void Update() {
		frame.localScale = Vector3.MoveTowards(frame.localScale, scale, 250f*Time.deltaTime);
		frame.localPosition = Vector3.MoveTowards(frame.localPosition, pos, 125f*Time.deltaTime);
		
		if(frame.localPosition == pos) {
			panel.SetActive(true);
		}
	}
	
	void OnDisable() {
		frame.localScale = scale;
		frame.localPosition = pos;
		panel.SetActive(false);
	}
}
