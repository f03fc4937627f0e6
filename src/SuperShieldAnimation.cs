/*
 * Plays a target mark effect while nitroTimer exceeds 1 and the super shield is active; Explode
 * disables collision, hides the listed objects and plays the attached animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperShieldAnimation : MonoBehaviour {

	public List<GameObject> objects;
	public ParticleSystem targetMark;
	
	void Update () 
	{
		if(PickUps.instance.nitroTimer>1f && PickUps.instance.IsSuperShieldActive())
		{
			if(targetMark.isStopped)
				targetMark.Play();
		}
		else
		{
			if(targetMark.isPlaying)
				targetMark.Stop();
		}
	}
	
	private void Explode() 
	{
		// The mark is stopped and cleared first so no particles remain after hiding.
		if(targetMark.isPlaying)
		{
			targetMark.Stop();
			targetMark.Clear();
		}
		if(collider!=null)
			collider.enabled = false;
		if(rigidbody!=null)
			rigidbody.isKinematic = true;
		
	    for (int i = 0; i < objects.Count; i++)
	    {
	      	objects[i].SetActive(false);
	    }
		
		if(animation != null && !animation.isPlaying)
			animation.Play ();
	}
	
}
