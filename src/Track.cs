/*
 * Tracks which lanes of this track piece hold cars, reversed cars, blockades and coins, and keeps
 * a child container for objects spawned on it. Awake calls ResetDynamicObjects, which retires the
 * old container and builds a fresh empty one.
 */
using UnityEngine;

public class Track : MonoBehaviour {
	public int type;
	public Transform end;
	public Transform spawnPointL;
	public Transform spawnPointR;
	public MapPoint mapPoint;
	public bool isBlockadeLong;
	public bool isBlockadeShort;

	public bool[] isCar = new bool[4];
	public bool[] isCarReversed = new bool[2];
	public bool[] isBlockadeOnRoad = new bool[4];
	public bool[] isCoin = new bool[4];
	public GameObject dynamicObjects;
	public int scenario;
	public int id;
	public bool isTunnel;

	void Awake()
	{
		ResetDynamicObjects();
	}

	public void ResetDynamicObjects()
	{
		if (dynamicObjects != null)
		{
			// The old container is hidden and moved to the builder's Garbage object, or detached
			// at root when no builder exists.
			dynamicObjects.SetActive(false);
			if (TrackBuilder.instance != null)
			{
				dynamicObjects.transform.parent = TrackBuilder.instance.Garbage.transform;
			}
			else
			{
				dynamicObjects.transform.parent = null;
			}
		}
				
		dynamicObjects = new GameObject();
		dynamicObjects.name = "DynamicObjects";
		dynamicObjects.transform.parent = this.transform;
		dynamicObjects.transform.localPosition = Vector3.zero;
		dynamicObjects.transform.localRotation = Quaternion.identity;
		dynamicObjects.transform.localScale = Vector3.one;

		// Lanes 0 to 3 are cleared; the reversed-car flags cover only two slots.
		for (int a = 0; a < 4; a++)
		{
			isCar[a] = false;
			isBlockadeOnRoad[a] = false;
			isCoin[a] = false;
		}
		for (int a = 0; a < 2; a++)
		{
			isCarReversed[a] = false;
		}
		isBlockadeLong = false;
		isBlockadeShort = false;
	}
}
