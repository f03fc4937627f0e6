/*
 * Drives the menu's panel navigation as a history stack. Child panels send messages upward such as
 * SetActive, SwapActive, Back and StartGame; each one hides the panel on top, shows another, and
 * fades the shared UIPanel back in from zero alpha. Escape calls Back until a scene-loading or
 * exit path clears canBack. Scene starts show the loading panel and load a level after a delay,
 * through Invoke by method name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuRoot : MonoBehaviour {
	public List<GameObject> panels;
	public GameObject TopPanel;
	public GameObject LoadingPanel;
	
	private UIPanel mainPanel;
	
	/// <summary>
	/// Panel history. Awake seeds it with panels[0], so Peek has an entry for SetActive, SwapActive
	/// and Refresh.
	/// </summary>
	private Stack<GameObject> stack = new Stack<GameObject>();
	
	private bool canBack;
	
	void Awake () {
		mainPanel = GetComponent<UIPanel>();
		stack.Push(panels[0]);
		canBack = true;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && canBack) {
			Back();
		}
		// Fades the panel in after each switch sets alpha to 0; at 3 per second a full fade takes
		// about a third of a second.
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f*Time.deltaTime);
	}
	
	void SetActive(int id) {
		// Opening the panel already on top does nothing, so the stack never holds the same panel
		// twice in a row.
		if(stack.Peek() == panels[id]) return;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(panels[id], true);
		stack.Push(panels[id]);
		mainPanel.alpha = 0f;
		mainPanel.Refresh();
	}
	
	/// <summary>
	/// Replaces the top entry instead of pushing, so Back skips the panel being left.
	/// </summary>
	void SwapActive(int id) {
		if(stack.Peek() == panels[id]) return;
		NGUITools.SetActive(stack.Pop(), false);
		NGUITools.SetActive(panels[id], true);
		stack.Push(panels[id]);
		mainPanel.alpha = 0f;
		mainPanel.Refresh();
	}
	
	/// <summary>
	/// Toggling the top panel off and on re-runs its OnDisable and OnEnable handlers, so it
	/// rebuilds its contents.
	/// </summary>
	void Refresh() {
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(stack.Peek(), true);
		mainPanel.alpha = 0f;
		mainPanel.Refresh();
	}
	
	void Back() {
		// At the root there is nothing to pop, so Back opens panel 7 instead.
		if(stack.Count == 1) {
			SetActive(7);
			return;
		}
		NGUITools.SetActive(stack.Pop(), false);
		NGUITools.SetActive(stack.Peek(), true);
		mainPanel.alpha = 0f;
		mainPanel.Refresh();
	}
	
	void Bank() {
		SetActive((int)SettingsManager.MenuType.Bank);
	}
	
	void StartGame() {
		// Clearing canBack stops Escape from changing panels while the level loads; nothing in
		// this class sets it back.
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		NGUITools.SetActive(LoadingPanel, true);
		mainPanel.Refresh();
		// Alternates scenes: a stored 0 loads level 1 and saves 1, then 1 loads level 2 and saves
		// 2, which the modulo turns back into 0.
		int scenarioID = PlayerPrefs.GetInt("scenarioID", 0) % 2;
		// The method names are passed to Invoke as strings, so renaming LoadGameplay1 or
		// LoadGameplay2 stops the load from happening.
		if(scenarioID == 0) Invoke("LoadGameplay1", 3f);
		else if(scenarioID == 1) Invoke("LoadGameplay2", 3f);
		PlayerPrefs.SetInt("scenarioID", scenarioID + 1);
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone) PlayPhone.Plugin.HideIcon();
	}
	
	void LoadGameplay1() {
		Application.LoadLevel("1");
	}
	
	void LoadGameplay2() {
		Application.LoadLevel("2");
	}
	
	void StartTutorial() {
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		NGUITools.SetActive(LoadingPanel, true);
		mainPanel.Refresh();
		Invoke("LoadTutorial", 3f);
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone) PlayPhone.Plugin.HideIcon();
	}
	
	void LoadTutorial() {
		Application.LoadLevel("1");
	}
	
	void StartTutorial2() {
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		NGUITools.SetActive(LoadingPanel, true);
		mainPanel.Refresh();
		Application.LoadLevel("TutorialGameplay2");
	}
	
	void ExitGame() {
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		mainPanel.Refresh();
		// Disabling the main camera blanks the screen during the one-second wait before quitting.
		Camera.main.gameObject.SetActive(false);
		Invoke("Quit", 1f);
	}
	
	void Quit() {
		Application.Quit();
	}
	
	void SkipTutorial() {
		canBack = false;
		NGUITools.SetActive(stack.Peek(), false);
		NGUITools.SetActive(TopPanel, false);
		NGUITools.SetActive(LoadingPanel, true);
		mainPanel.Refresh();
		Application.LoadLevel("Menu");
	}
	
	void SkipTutorialButton() {
		SetActive(7);
	}
}
