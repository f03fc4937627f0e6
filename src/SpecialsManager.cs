/*
 * Picks one unlocked special event per non-tutorial run, loads its prefab into currentObj, and
 * tracks the running special in specialRunning. The start and end methods set that code. Each
 * start resets tracksCounter, and most also turn off TrackBuilder's dynamic spawning. Each
 * SpawnTrack call then advances tracksCounter and places that special's traffic for one track
 * piece. Update drives the progress bars from Stats and ArmoredCar, and the end methods pay bonus
 * score into Stats. EndSpecials restores TrackBuilder's flags and resets whichever special
 * instance exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialsManager : MonoBehaviour
{
	
	/// <summary>
	/// Set in Awake; the last instance to wake is the one kept.
	/// </summary>
	public static SpecialsManager instance; //singleton
	
	public float timerToEvent = 80f;

//News Copter
	public GameObject NewsCopterHUD;
	public UILabel NewsCopterLabel;
	public UIFilledSprite scoreBar;
	public ParticleSystem newsCopterParticleStart;
	public ParticleSystem newsCopterParticleEnd;
	
//Police Copter
	public ParticleSystem policeCopterParticleStart;
	public ParticleSystem policeCopterParticleEnd;

//Coins Copter
	public ParticleSystem coinsCopterParticleStart;

//Police Clash
	public ParticleSystem policeClashParticleStart;
	public ParticleSystem policeClashParticleEnd;
	public UIFilledSprite policeClashBar;
	
//Convoy
	public ParticleSystem convoyParticleStart;
	public ParticleSystem convoyParticleEnd;	
	
//general

	public AudioSource completeSound;
	public GameObject arrowL;
	public GameObject arrowR;

	private GameObject currentObj;

	/// <summary>
	/// Zero means no special; IsSpecialRunning and the branches of Update and SpawnTrack read it.
	/// </summary>
	private int specialRunning = 0;
	//i = 1 	News Copter
	//i = 2		Police Copter
	//i = 3		Police Clash
	//i = 4		Coins Copter
	//i = 5		Convoy
	
	private int tracksCounter = 0;

//News Copter
	private float newsCopterScore;

//General
	void Awake() 
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{

		// Tutorial runs get no special, so currentObj stays null.
		if(TrackBuilder.instance.isTutorial)
			return;
		
		// Collects, in order, every index i for which UnlocksManager.isUnlocked(i) is true.
		List<int> listSpecial = new List<int>();
		for(int i=0;i<UnlocksManager.reqRank.Length;i++)
		{
			if(UnlocksManager.isUnlocked(i))
				listSpecial.Add(i);
		}
		
		// The draw starts at list position 1, so at least two entries are needed. Random.Range
		// with int bounds excludes the upper bound: for a list of 0, 2, 3 it returns position 1 or
		// 2, giving special 2 or 3, never the entry at position 0.
		if(listSpecial.Count > 1)
		{
			int currSpecial = listSpecial[Random.Range(1,listSpecial.Count)];

			// A rank exactly equal to an unlock requirement overrides the draw, and the first
			// match wins; e.g. rankTotal 7 with reqRank[3] equal to 7 forces special 3.
			for(int i=1;i<UnlocksManager.reqRank.Length;i++)
			{
				if(PlayerPrefs.GetInt("rankTotal",1) == UnlocksManager.reqRank[i])
				{
					currSpecial = i;
					break;
				}
			}
			
			// Index to prefab: 1 PoliceCopter, 2 NewsCopter, 3 PoliceClash, 4 CoinsCopter, 5
			// Convoy; any other index leaves currentObj null.
			if(currSpecial == 1)
			{
				//Police Copter
				currentObj = (GameObject)Instantiate(Resources.Load("PoliceCopter", typeof(GameObject)));
			}
			else if(currSpecial == 2)
			{
				//News Copter
				currentObj = (GameObject)Instantiate(Resources.Load("NewsCopter", typeof(GameObject)));
			}
			else if(currSpecial == 3)
			{
				//Police Clash
				currentObj = (GameObject)Instantiate(Resources.Load("PoliceClash", typeof(GameObject)));
			}
			else if(currSpecial == 4)
			{
				//Coins Copter
				currentObj = (GameObject)Instantiate(Resources.Load("CoinsCopter", typeof(GameObject)));
			}
			else if(currSpecial == 5)
			{
				//Convoy
				currentObj = (GameObject)Instantiate(Resources.Load("Convoy", typeof(GameObject)));
			}			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

//Special Progress Bar
		if(specialRunning == 1)
		{
			// Fill is the score gained since the start divided by the 1200 target that
			// OnNewsCopterEnd checks; started at 3000 and now at 3600 gives 0.5.
			scoreBar.fillAmount = ((Stats.instance.currScore - newsCopterScore)/1200f);
		}
		else if(specialRunning == 3)
		{
			// The cast avoids integer division, so 3 of 5 hits gives 0.6 rather than 0.
			policeClashBar.fillAmount = ((float)ArmoredCar.hitCounter / ArmoredCar.hitMax);
		}
		
		// Hides both arrows on every frame once the player is dead.
		if(Stats.instance.isDead)
		{
			arrowL.SetActive(false);
			arrowR.SetActive(false);
		}	
	}
	
//News Copter

	public void OnNewsCopterStart()
	{
		EndBoosts();
		// The bar's parent container is shown for the special and hidden again in OnNewsCopterEnd.
		scoreBar.transform.parent.gameObject.SetActive(true);
		timerToEvent = 130f;
		specialRunning = 1;
		// Baseline that Update and OnNewsCopterEnd measure progress against.
		newsCopterScore = Stats.instance.currScore;
		NewsCopterLabel.text = LanguagePack.GetTranslatedString("TID_NEWSCOPTER_START");
		NewsCopterHUD.SetActive(true);
		newsCopterParticleStart.Play();
	}
	
	public void OnNewsCopterEnd()
	{
		scoreBar.transform.parent.gameObject.SetActive(false);
		specialRunning = 0;		
		// Success needs at least 1200 points gained since the start and pays 5000; otherwise the
		// HUD shows the fail message with no reward.
		if(Stats.instance.currScore >= newsCopterScore + 1200f)
		{
			NewsCopterLabel.text = LanguagePack.GetTranslatedString("TID_NEWSCOPTER_SUCCESS");
			NewsCopterHUD.SetActive(true);
			newsCopterParticleEnd.Play();
			completeSound.Play();
			Stats.instance.currScore += 5000f;
		}
		else
		{
			NewsCopterLabel.text = LanguagePack.GetTranslatedString("TID_NEWSCOPTER_FAIL");
			NewsCopterHUD.SetActive(true);
		}
	}

//Police Copter

	public void OnPoliceCopterStart()
	{
		EndBoosts();
		timerToEvent = 130f;
		specialRunning = 2;
		// Turning off dynamic spawning hands track filling to SpawnTrack, and the counter reset
		// makes the next call count as track 1.
		TrackBuilder.instance.canSpawnDynamic = false;
		tracksCounter = 0;
		policeCopterParticleStart.Play();
	}
	
	public void OnPoliceCopterEnd()
	{
		specialRunning = 0;
		policeCopterParticleEnd.Play();
		completeSound.Play();
		Stats.instance.currScore += 3000f;		
	}

//Coins Copter

	public void OnCoinsCopterStart()
	{
		EndBoosts();
		timerToEvent = 130f;
		specialRunning = 4;
		TrackBuilder.instance.canSpawnDynamic = false;
		tracksCounter = 0;
		coinsCopterParticleStart.Play();
	}
	
	public void OnCoinsCopterEnd()
	{
		specialRunning = 0;
	}

//Police Clash

	public void OnPoliceClashStart()
	{
		EndBoosts();
		timerToEvent = 130f;
		specialRunning = 3;
		TrackBuilder.instance.canSpawnDynamic = false;
		tracksCounter = 0;
		policeClashParticleStart.Play();
	}

	public void OnPoliceClashEnd()
	{
		policeClashBar.transform.parent.gameObject.SetActive(false);
		specialRunning = 0;
		TrackBuilder.instance.canSpawnDynamic = true;
		// The reward needs hitCounter exactly equal to hitMax; otherwise the bar is only hidden.
		if(ArmoredCar.hitCounter == ArmoredCar.hitMax)
		{
			policeClashParticleEnd.Play();
			completeSound.Play();
			Stats.instance.currScore += 3000f;
		}
	}
	
//Convoy

	public void OnConvoyStart()
	{
		EndBoosts();
		timerToEvent = 130f;
		specialRunning = 5;
		TrackBuilder.instance.canSpawnDynamic = false;
		tracksCounter = 0;
		convoyParticleStart.Play();
	}

	public void OnConvoyEnd()
	{
		specialRunning = 0;
		TrackBuilder.instance.canSpawnDynamic = true;
		convoyParticleEnd.Play();
		completeSound.Play();
	}
	
//General

	public bool IsSpecialRunning()
	{
		// True for any nonzero code.
		return specialRunning > 0 ;
	}
	
	
	public void EndBoosts()
	{
	}
	
	public void EndSpecials()
	{
		// Re-enables dynamic spawning, tunnels and scenario switching whichever special was
		// running.
		TrackBuilder.instance.canSpawnDynamic = true;
		TrackBuilder.instance.canSpawntunnel = true;
		TrackBuilder.instance.canSwitchScenario = true;
		
		
		// Only the first non-null instance, checked in this order, is reset and clears
		// specialRunning; if none exists, specialRunning keeps its value.
		if(PoliceCopter.instance!=null)
		{
			PoliceCopter.instance.Reset();
			specialRunning = 0;
		}
		else if(PoliceClash.instance!=null)
		{
			policeClashBar.transform.parent.gameObject.SetActive(false);
			PoliceClash.instance.Reset();
			specialRunning = 0;
		}
		else if(CoinsCopter.instance!=null)
		{
			CoinsCopter.instance.Reset();
			specialRunning = 0;
		}
		else if(Convoy.instance!=null)
		{
			Convoy.instance.Reset();
			specialRunning = 0;
		}
	}
	
	public void SpawnTrack()
	{
		// Counts track pieces since the last start; each branch keys its layout off this count.
		tracksCounter ++;
		int pattern;
		
		if(specialRunning == 2)
		{
			pattern = Random.Range(0,2);
			
			// Even tracks get a car plus a reversed car; odd tracks pick one of two hazard
			// layouts, since Random.Range(0,2) returns 0 or 1.
			if(tracksCounter%2 == 0)
			{
				TrackBuilder.instance.SpawnCar(2);
				TrackBuilder.instance.SpawnCarReversed(1,true);
			}
			else
			{
				if(pattern == 0)
				{
					TrackBuilder.instance.SpawnRoadWallShort(3);
					TrackBuilder.instance.SpawnRoadWallShort(5);
					TrackBuilder.instance.SpawnRoadWallShort(0);
				}
				if(pattern == 1)
				{
					if(Random.Range(0,2)==0)
					{
						TrackBuilder.instance.SpawnCarReversed(0,true);
						TrackBuilder.instance.SpawnOil(5f,25f,false);
					}
					else
					{
						TrackBuilder.instance.SpawnCar(3);
						TrackBuilder.instance.SpawnOil(-1f,25f,false);
					}
				}
			}
				
		}
		else if(specialRunning == 3)
		{
			// Track 1 places the blockade row, track 2 puts currentObj on the track, then traffic
			// runs until track 18 + speedLevel, when Success fires. With speedLevel 2, tracks 3 to
			// 19 get traffic and track 20 triggers success.
			if(tracksCounter == 1)
			{
				TrackBuilder.instance.SpawnBlockade(-4,-8,true);
				TrackBuilder.instance.SpawnBlockade(-2,-8,true);
				TrackBuilder.instance.SpawnBlockade(-0,-8,true);
				TrackBuilder.instance.SpawnBlockade(4,-8,true);
				TrackBuilder.instance.SpawnBlockade(6,-8,true);
				TrackBuilder.instance.SpawnBlockade(8,-8,true);
			}
			else if(tracksCounter == 2)
			{
				TrackBuilder.instance.PutObjOnTrack(currentObj, 2, -1.5f, false);
			}
			else if(tracksCounter < 18+Movement.instance.speedLevel)
			{
				TrackBuilder.instance.SpawnCar(3);
				TrackBuilder.instance.SpawnCarReversed(0,true);
			}
			else if(tracksCounter == 18+Movement.instance.speedLevel)
			{
				PoliceClash.instance.Success();
			}
		}
		else if(specialRunning == 4)
		{
			// Same alternation as the Police Copter branch, but odd tracks use oil pairs instead
			// of short walls.
			pattern = Random.Range(0,2);
			
			if(tracksCounter%2 == 0)
			{
				TrackBuilder.instance.SpawnCar(3);
				TrackBuilder.instance.SpawnCarReversed(0,true);
			}
			else
			{
				if(pattern == 0)
				{
					TrackBuilder.instance.SpawnOil(7f,25f,false);
					TrackBuilder.instance.SpawnOil(-3f,25f,false);
				}
				if(pattern == 1)
				{
					if(Random.Range(0,2)==0)
					{
						TrackBuilder.instance.SpawnCarReversed(0,true);
						TrackBuilder.instance.SpawnOil(5f,25f,false);
					}
					else
					{
						TrackBuilder.instance.SpawnCar(3);
						TrackBuilder.instance.SpawnOil(-1f,25f,false);
					}
				}
			}	
		}
		
		else if(specialRunning == 5)
		{
			// Track 1 places blockades and track 2 places the convoy. Tracks 3 to 15 read
			// Convoy.instance.lane at tracksCounter - 2, which is entries 1 to 13. Tracks 16 to 18
			// add nothing, and from 19 on Success fires.
			if(tracksCounter == 1)
			{
				TrackBuilder.instance.SpawnBlockade(-4,-8,true);
				TrackBuilder.instance.SpawnBlockade(-2,-8,true);
				TrackBuilder.instance.SpawnBlockade(-0,-8,true);
				TrackBuilder.instance.SpawnBlockade(4,-8,true);
				TrackBuilder.instance.SpawnBlockade(6,-8,true);
				TrackBuilder.instance.SpawnBlockade(8,-8,true);
			}
			else if(tracksCounter == 2)
			{
				TrackBuilder.instance.PutObjOnTrack(currentObj, 2, 44, true);
			}
			else if(tracksCounter < 16)
			{
				int slotIndex = TrackBuilder.instance.GetIndexSlot(Convoy.instance.lane[tracksCounter-2]);
				
				// The convoy's lane value and that value minus and plus 2 map to slots that get no
				// obstacle.
				int startSlotNumber = TrackBuilder.instance.GetIndexSlot(Convoy.instance.lane[tracksCounter-2]-2);
				int endSlotNumber = TrackBuilder.instance.GetIndexSlot(Convoy.instance.lane[tracksCounter-2]+2);
				int slotCounter = 0;
				
				// Walks up to five slots upward. Each pass may skip a slot with chance 2 in 5,
				// places something unless the slot is reserved, then moves on by one, and reaching
				// slot 7 stops early. Draws of skip, no, no use slots 1, 2 and 3.
				for(int i=0;i<5;i++)
				{
					slotCounter += Random.Range(0,5)<2 ? 1: 0;
					if(slotCounter < 7 && slotCounter != slotIndex && slotCounter != startSlotNumber && slotCounter != endSlotNumber)
					{
						// Slot 6 always gets a short wall; other slots get a vehicle 9 times in 10
						// and a short wall otherwise, with slots 4 and 5 using reversed cars.
						if(slotCounter != 6 && Random.Range(0,10)<9)
						{
							if(slotCounter == 4)
							{
								TrackBuilder.instance.SpawnCarReversed (0,true);
							}
							else if(slotCounter == 5)
							{
								TrackBuilder.instance.SpawnCarReversed(1,false);
							}
							else
							{
								TrackBuilder.instance.SpawnCar(slotCounter);
							}
						}
						else
						{
							TrackBuilder.instance.SpawnRoadWallShort(slotCounter);
						}
					}
					else if(slotCounter >= 7)
					{
						break;
					}
					slotCounter ++;
				}
			}
			else if(tracksCounter >= 19)
			{
				// Also re-enables dynamic spawning, which OnConvoyStart turned off.
				Convoy.instance.Success();
				TrackBuilder.instance.canSpawnDynamic = true;	
			}
		}
	}
}
