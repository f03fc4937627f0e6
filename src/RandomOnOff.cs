/*
 * On start, keeps the object active with probability chanceToOn; if HUDFPS exists, the last
 * measured FPS must also be above 60 or not yet measured (0).
 */
using UnityEngine;

public class RandomOnOff : MonoBehaviour
{
	public float chanceToOn;
	
	private float FPSlimit = 60f;

	private void Start()
	{
		if (HUDFPS.instance != null)
		{
			gameObject.SetActive(UnityEngine.Random.Range(0f, 1f) <= chanceToOn && (HUDFPS.instance.GetFPS() > FPSlimit || HUDFPS.instance.GetFPS() == 0f));
		}
		else
		{
			gameObject.SetActive(UnityEngine.Random.Range(0f, 1f) <= chanceToOn);
		}
	}
}
