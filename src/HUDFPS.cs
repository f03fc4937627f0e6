/*
 * Measures frame rate over one-second windows and keeps a running minimum, maximum and integer
 * average of each window's value. If a label is assigned, it shows those numbers together with
 * graphics memory, system memory and the process working set in MB. On destroy it logs the summary
 * as an "FPS" event through FlurryAndroid.logEvent. Other scripts read the latest window through
 * the static instance and GetFPS, which returns 0 until the first window ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public static HUDFPS instance;

	public UILabel guiText;

	private float updateInterval = 1f;

	private float accum; 
	// FPS accumulated over the interval

	private int frames; 
	// Frames drawn over the interval

	private float timeleft; 
	// Left time for current interval

	private int minFPS = 1000;

	private int fps;

	private string statsText;

	private Process currentProcess;

	private int memory;

	private int sampleCount = 0;

	private int sampleSum = 0;

	private int avFPS = 0;

	private int maxFPS = 0;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		timeleft = updateInterval;
		currentProcess = System.Diagnostics.Process.GetCurrentProcess();
		// The label starts hidden, but its text is still refreshed every window.
		guiText.enabled = false;
	}

	private void Update()
	{
		timeleft -= Time.deltaTime;
		// deltaTime is scaled time, so timeScale / deltaTime gives frames per real second; for
		// example, timeScale 0.5 with a 1/120 deltaTime gives 60.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0f)
		{
			// Each window's fps is the mean of the per-frame rates; for example, 60 frames summing
			// to 3600 give 60. avFPS is the integer mean over all windows so far.
			fps = (int)(accum / frames);
			sampleCount += 1;
			sampleSum += fps;
			avFPS = sampleSum / sampleCount;
			minFPS = Mathf.Min(minFPS, fps);
			maxFPS = Mathf.Max(maxFPS, fps);
			if (guiText)
			{
				// Bytes × 1e-6 gives megabytes. The format slots are filled out of order: current,
				// min, max and average first, then graphics, system and working-set memory.
				memory = (int)(currentProcess.WorkingSet64 * 1e-006f);
				statsText = string.Format("(Curr:{0} Min:{4} Max:{5} Av:{6}) FPS, {1}MB, {2}MB, {3}MB", new object[] { fps, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize, memory, minFPS, maxFPS, avFPS });
				guiText.text = statsText;
			}
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	private void OnDestroy()
	{
		Dictionary<string, string> flurryEventParams = new Dictionary<string, string>();
		flurryEventParams.Add("Max", maxFPS.ToString());
		flurryEventParams.Add("Min", minFPS.ToString());
		flurryEventParams.Add("Av", avFPS.ToString());
		flurryEventParams.Add("Video Memory", SystemInfo.graphicsMemorySize.ToString());
		flurryEventParams.Add("System Memory", SystemInfo.systemMemorySize.ToString());

		FlurryAndroid.logEvent("FPS", flurryEventParams);
	}

	public float GetFPS()
	{
		return fps;
	}
}
