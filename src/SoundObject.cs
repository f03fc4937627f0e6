/*
 * Pauses this object's audio when GameEvents.Pause fires and plays it again on Resume only if it
 * was playing at the pause; the handlers are added in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;


public class SoundObject: MonoBehaviour
{private bool wasPlaying = false;

private void Start()
{
GameEvents.Pause += new GameEvents.EventHandler(this.OnPause);
GameEvents.Resume += new GameEvents.EventHandler(this.OnResume);
}

private void OnDestroy()
{
GameEvents.Pause -= new GameEvents.EventHandler(this.OnPause);
GameEvents.Resume -= new GameEvents.EventHandler(this.OnResume);
}

private void OnPause()
{
if (this.audio.isPlaying)
{
this.wasPlaying = true;
this.audio.Pause();
}
else 
{
this.wasPlaying = false;
}
}

private void OnResume()
{
if (this.wasPlaying)
{
this.audio.Play();
}
}
}
