/*
 * Global registry, reached through instance, of the obstacle and traffic object lists filled in
 * the Inspector and grouped by kind; holds no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemies : MonoBehaviour 
{
	public static Enemies instance;

	public List<GameObject> cars;
	public List<GameObject> carsBig;
	public List<GameObject> blockadesLong;
	public List<GameObject> blockadesShort;
	public List<GameObject> roadWallsLong;
	public List<GameObject> roadWallsShort;
	public List<GameObject> automaticBarriers;
	public List<GameObject> movingBlockades;

	void Awake()
	{
		instance = this;
	}
}
