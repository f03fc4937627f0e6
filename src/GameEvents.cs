/*
 * Static event hub: each On method raises its event for all subscribers, skipping the call when
 * none are attached, then writes the event name to the Unity log. The raisers are static, so
 * callers need no instance.
 */
using UnityEngine;
public class GameEvents : MonoBehaviour 
{	
	/// <summary>
	/// Parameterless signature shared by every event, so handlers receive no data about what
	/// happened.
	/// </summary>
	public delegate void EventHandler();

	public static GameEvents instance;
	
	public static event EventHandler PlayerDeath;
	public static event EventHandler NitroStart;
	public static event EventHandler NitroEnd;
	public static event EventHandler MagnetStart;
	public static event EventHandler MagnetEnd;
	public static event EventHandler SlowmoStart;
	public static event EventHandler SlowmoEnd;
	public static event EventHandler AdrenalineStart;
	public static event EventHandler AdrenalineEnd;
	public static event EventHandler OilStart;
	public static event EventHandler OilEnd;

	public static event EventHandler Pause;
	public static event EventHandler Resume;
	public static event EventHandler Revive;
	void Awake()
	{
		// The stored instance is not used by the static raisers in this class.
		instance = this;
	}

	public static void OnPlayerDeath()
	{
		// A delegate with no subscribers is null, and invoking it would throw a
		// NullReferenceException; every raiser below repeats this check.
		if (PlayerDeath != null)
			PlayerDeath();
		// Logs after the handlers run, so a handler that throws prevents this log line.
		Debug.Log("OnPlayerDeath");
	}

	public static void OnNitroStart()
	{
		if (NitroStart != null)
			NitroStart();
		Debug.Log("OnNitroStart");
	}

	public static void OnNitroEnd()
	{
		if (NitroEnd != null)
			NitroEnd();
		Debug.Log("OnNitroEnd");
	}

	public static void OnMagnetStart()
	{
		if (MagnetStart != null)
			MagnetStart();
		Debug.Log("OnMagnetStart");
	}
	public static void OnMagnetEnd()
	{
		if (MagnetEnd != null)
			MagnetEnd();
		Debug.Log("OnMagnetEnd");
	}

	public static void OnSlowmoStart()
	{
		if (SlowmoStart != null)
			SlowmoStart();
		Debug.Log("OnSlowmoStart");
	}

	public static void OnSlowmoEnd()
	{
		if (SlowmoEnd != null)
			SlowmoEnd();
		Debug.Log("OnSlowmoEnd");
	}

	public static void OnAdrenalineStart()
	{
		if (AdrenalineStart != null)
			AdrenalineStart();
		Debug.Log("OnAdrenalineStart");
	}

	public static void OnOilStart()
	{
		if (OilStart != null)
			OilStart();
		Debug.Log("OnOilStart");
	}

	public static void OnOilEnd()
	{
		if (OilEnd != null)
			OilEnd();
		Debug.Log("OnOilEnd");
	}

	public static void OnPause()
	{
		if (Pause != null)
			Pause();
		Debug.Log("OnPause");
	}

	public static void OnResume()
	{
		if (Resume != null)
			Resume();
		Debug.Log("OnResume");
	}

	public static void OnRevive()
	{
		if (Revive != null)
			Revive();
		Debug.Log("OnRevive");
	}
}
