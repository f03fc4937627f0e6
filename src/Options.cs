/*
 * Binds the options panel to PlayerPrefs. OnEnable loads the music, sound and tilt settings into
 * the controls, and each change handler writes its value back and applies it at once. Reset,
 * Credits and Help ask an ancestor's SetActive to open panel 6, 8 or 14.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	public UISlider MusicSlider;
	public UISlider SoundSlider;
	
	public UISprite MusicSprite;
	public UISprite SoundSprite;
	
	public UICheckbox TiltButton;
	public UISlider TiltSlider;
	
	public GameObject ResetButton;
	public GameObject RestoreButton;
	
	void OnEnable() {
		// Hides the restore button and centres the reset button horizontally in its place.
		RestoreButton.SetActive(false);
		Vector3 resetPos = ResetButton.transform.localPosition;
		resetPos.x = 0f;
		ResetButton.transform.localPosition = resetPos;
		
		MusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume", 1f);
		SoundSlider.sliderValue = PlayerPrefs.GetFloat("SoundVolume", 1f);
		TiltSlider.sliderValue = PlayerPrefs.GetFloat("TiltSens", 0.5f);
		
		// A volume of exactly zero switches to the muted icon.
		MusicSprite.spriteName = MusicSlider.sliderValue == 0f ? "music_b" : "music";
		SoundSprite.spriteName = SoundSlider.sliderValue == 0f ? "sound_b" : "sound";
		
		TiltButton.isChecked = PlayerPrefs.GetInt("tilt", 0) == 1;
		// The sensitivity slider is only shown while tilt is on.
		TiltSlider.gameObject.SetActive(TiltButton.isChecked);
	}
	
	void MusicSliderChange(float val) {
		PlayerPrefs.SetFloat("MusicVolume", val);
		MusicSprite.spriteName = val == 0f ? "music_b" : "music";
		Music.instance.SetVolume(val);
	}
	
	void SoundSliderChange(float val) {
		PlayerPrefs.SetFloat("SoundVolume", val);
		SoundSprite.spriteName = val == 0f ? "sound_b" : "sound";
		// Sound volume goes to both Unity's global listener and NGUI's own UI sounds.
		AudioListener.volume = val;
		NGUITools.soundVolume = val;
	}
	
	void TiltSliderChange(float val) {
		PlayerPrefs.SetFloat("TiltSens", val);
	}
	
	void Reset() {
		SendMessageUpwards("SetActive", 6);
	}
	
	void Credits() {
		SendMessageUpwards("SetActive", 8);
	}
	
	void Help() {
		SendMessageUpwards("SetActive", 14);
	}
	
	void GiveGold() {
		PlayerPrefs.SetInt("coinsTotal", 999999);
	}
	
	void GiveRank() {
		PlayerPrefs.SetInt("rankTotal", 55);
	}
	
	void OnTilt(bool state) {
		PlayerPrefs.SetInt("tilt", (state ? 1 : 0));
		TiltSlider.gameObject.SetActive(TiltButton.isChecked);
	}
}
