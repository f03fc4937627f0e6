/*
 * Builds, recycles and populates a chain of road segments for a tutorial run. Start lays out
 * numTracks + numTracksExtra segments end to end. It alternates the last prefab in the list with
 * random picks that avoid the four most recent IDs. Each NextTrack call sends the oldest segment
 * to a per-prefab pool and appends a new one at the newest segment's end. It then uses tutCounter
 * to choose what to place on segment numTracks - 1: cars, oil, walls or a row of cars. The spawn
 * helpers take their target segment from the shared currTrack and currTrackObj fields, so callers
 * must point these at the right segment first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutTrackBuilder : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken; a second instance would
    /// overwrite it.
    /// </summary>
    public static TutTrackBuilder instance;
	
	/// <summary>
	/// World position of the first segment; every later segment is chained from the previous
	/// segment's end transform.
	/// </summary>
	public Vector3 firstPos;
	/// <summary>
	/// Segment prefabs. Random picks never return index 0 or 1, and the last entry is the spacer
	/// placed every other segment. The index doubles as Track.id and as the pool queue index.
	/// </summary>
	public List<GameObject> tracksForward;
	/// <summary>
	/// Props placed within tens of units of a segment's side spawn points.
	/// </summary>
	public List<GameObject> backgroundClose;
	/// <summary>
	/// Props placed 100 to 250 units out to either side of a segment.
	/// </summary>
	public List<GameObject> backgroundFar;


    /// <summary>
    /// NextTrack places obstacles on road[numTracks - 1] and reads road[numTracks - 2] as its
    /// predecessor, so it must be at least 2.
    /// </summary>
    public int numTracks;
    /// <summary>
    /// Segments laid beyond numTracks. SpawnIntroCar reads road[numTracks + 1], so at least two are
    /// needed when tutCounter starts at 0.
    /// </summary>
    public int numTracksExtra;
	/// <summary>
	/// Tutorial stage. NextTrack dispatches on it, and most stage spawners advance it by one.
	/// </summary>
	public int tutCounter;
	/// <summary>
	/// Activated by EndTutorial, which runs 5.5 s after the final walls are spawned.
	/// </summary>
	public GameObject endPanel;
    public GameObject takedownTut;

	/// <summary>
	/// Thresholds in seconds of Time.timeSinceLevelLoad. Past 40 s, SpawnPickUps places pickups in
	/// its non-coin branch. Past 200 s, walls replace cars.
	/// </summary>
	private float[] diffTimer = { 40f, 100f, 200f };
	/// <summary>
	/// Lateral offsets of the four forward lanes; indexes match Track.isCar and Track.isCoin.
	/// </summary>
	private float[] carSlots = { 2f, 4f, 6f, 8f };
	/// <summary>
	/// Lateral offsets of the two oncoming lanes; indexes match Track.isCarReversed.
	/// </summary>
	private float[] carSlotsReversed = { -4f, -2f };
	private float[] pickupSlots = { 3f, 5f, 7f };
	/// <summary>
	/// Centres of long walls. At 3 a wall blocks lanes 0 and 1; at 7 it blocks lanes 2 and 3.
	/// </summary>
	private float[] roadWallSlots = { 3f, 7f };
	/// <summary>
	/// Lateral offsets of the ten zigzag coins in SpawnCoinPacks, one per 5-unit step forward.
	/// </summary>
	private float[] coinPackPos = { 2f, 4f, 6f, 6f, 4f, 2f, 0f, -2f, -2f, 0f };
	
	/// <summary>
	/// Segments ordered oldest first. NextTrack removes one and adds one per call, so the count
	/// stays constant after Start.
	/// </summary>
	private List<GameObject> road;
	/// <summary>
	/// Shared target for the spawn helpers, paired with currTrack; several methods reassign both as
	/// a side effect.
	/// </summary>
	private GameObject currTrackObj;
	private Track currTrack;
	/// <summary>
	/// Set in NextTrack; SpawnBlockade reads it to avoid blockades on consecutive segments.
	/// </summary>
	private Track prevTrack;
	private int currTurn;
	
	/// <summary>
	/// Copied into each segment's scenario; SpawnBackground skips close props when it equals 2.
	/// </summary>
	private int currScenario;
	private bool isTunnel;
	/// <summary>
	/// Four-deep history of random segment picks, newest first. A candidate equal to any of them is
	/// redrawn.
	/// </summary>
	private int lastTrackID = -1;
	private int lastTrackID2 = -1;
	private int lastTrackID3 = -1;
	private int lastTrackID4 = -1;
	
	/// <summary>
	/// Selects the coin branch of SpawnPickUps. SpawnCar and SpawnCar2 also require it before
	/// spawning walls.
	/// </summary>
	private bool isCoins = true;
	/// <summary>
	/// Starts true, so the second segment laid in Start is the spacer prefab.
	/// </summary>
	private bool forceEmpty = true;
	private bool forceForward;
	
	/// <summary>
	/// Active prefab list, set by SetScenario.
	/// </summary>
	private List<GameObject> Forward;
	
	/// <summary>
	/// Per-car factor; SpawnPickUps can only produce a revive when it is above zero.
	/// </summary>
	private float pickupFactor;

	/// <summary>
	/// Number of oil chances left before SpawnPickUps places the next special pickup.
	/// </summary>
	private int oilCounter;
	/// <summary>
	/// Counts NextTrack calls to time the takedown hint.
	/// </summary>
	private int goodJobCounter;

    /// <summary>
    /// Car spawned by SpawnIntroCar. FixedUpdate steers it while its rigidbody is kinematic.
    /// </summary>
    private GameObject tutCarObj;

	void Awake(){
		instance = this;

		// Creating the list in Awake means it exists before any Start runs, including this one.
		road = new List<GameObject>();
    }
        
	/// <summary>
	/// Lays out the initial road. InitPool must run first, because these segments are later
	/// returned to pool[id] by Destroy_Track.
	/// </summary>
	void Start(){
		InitPool();
		
		SetScenario();		

		// Looked up by the player's car index.
		pickupFactor = CarStats.pickupFactor[PlayerInit.instance.carID];

		// The int overload of Random.Range excludes its upper bound, so this picks from 2 to Count
		// - 2 and never picks the spacer. With 8 prefabs it picks from 2 to 6.
		int rnd = UnityEngine.Random.Range(2, Forward.Count - 1);
		lastTrackID = rnd;
		// The first segment is made directly rather than through the pool. Its id is still set so
		// Destroy_Track can queue it later. It receives no background props.
		currTrackObj = Instantiate(Forward[rnd], firstPos, Quaternion.identity) as GameObject;
		road.Add(currTrackObj);
		currTrack = currTrackObj.GetComponent<Track>();
		currTrack.scenario = currScenario;
        currTrack.id = rnd;
        // Adds numTracks + numTracksExtra - 1 more segments; numTracks 5 and numTracksExtra 3 add
        // 7, giving 8 in all.
        for (int i = 1; i < numTracks + numTracksExtra; i++) {
            if (forceEmpty) {

                rnd = Forward.Count - 1;
                forceEmpty = false;

            } else {
                // Redraws until the pick differs from the last four. The range must hold more than
                // four indices, or this loop never ends.
                do {
                    rnd = UnityEngine.Random.Range(2, Forward.Count - 1);
                }
                while (rnd == lastTrackID || rnd == lastTrackID2 || rnd == lastTrackID3 || rnd == lastTrackID4);

				// Shifts the history back one place before recording the new pick, so the oldest
				// entry drops off.
				lastTrackID4 = lastTrackID3;
				lastTrackID3 = lastTrackID2;
				lastTrackID2 = lastTrackID;
				lastTrackID = rnd;
				forceEmpty = true;
            }

            // Each segment starts at the previous segment's end transform, which keeps the road
            // continuous.
            currTrackObj = Instantiate(Forward[rnd], currTrack.end.position, currTrack.end.rotation) as GameObject;
            road.Add(currTrackObj);
            currTrack = currTrackObj.GetComponent<Track>();
            currTrack.scenario = currScenario;
            currTrack.id = rnd;         

            // Runs after currTrack and currTrackObj point at the new segment, so the props attach
            // to it.
            SpawnBackground();
        }

		if (tutCounter == 0) {
			SpawnIntroCar();
		}
	}

    /// <summary>
    /// One queue of inactive segments per prefab index, filled by Destroy_Track and drained by
    /// Instantiate_Track.
    /// </summary>
    Queue<GameObject>[] pool;
    Track poolTrack;      

    void InitPool() {
        pool = new Queue<GameObject>[tracksForward.Count];
        for (int i = 0; i < tracksForward.Count; i++) {
            pool[i] = new Queue<GameObject>();
        }
    }

    /// <summary>
    /// Leaves its result in currTrackObj. A reused segment keeps its id and the background props
    /// from its first creation, and currTrack is not changed. A new segment gets its id set,
    /// becomes currTrack and receives fresh background props.
    /// </summary>
    void Instantiate_Track(GameObject go, Vector3 pos, Quaternion rot, int id) {
        poolTrack = go.GetComponent<Track>();

        if (pool[id].Count > 0) {

            currTrackObj = pool[id].Dequeue();

            currTrackObj.transform.position = pos;
            currTrackObj.transform.rotation = rot;
            currTrackObj.SetActive(true);
            
        } else {
            currTrackObj = Instantiate(go, pos, rot) as GameObject;
            currTrackObj.GetComponent<Track>().id = id;
            currTrack = currTrackObj.GetComponent<Track>();
            SpawnBackground();
        }
    }

    /// <summary>
    /// Advances the road by one segment and places the current tutorial stage's objects on
    /// road[numTracks - 1].
    /// </summary>
    public void NextTrack() {       
		SetScenario();

        //Destroy last track ("Destroy" - method items from track to the pool
        Destroy_Track(road[0]);
		// The old segment's end must serve as the new one's start, so currTrack is taken from the
		// newest remaining segment before SpawnTrack.
		road.RemoveAt(0);
		
		currTrackObj = road[road.Count - 1];
		currTrack = currTrackObj.GetComponent<Track>();
		SpawnTrack();
		
		// With numTracks 5, objects go on road[4] and prevTrack is road[3]. The segments beyond
		// that index stay empty until they move down the list.
		currTrackObj = road[numTracks - 2];
		prevTrack = currTrackObj.GetComponent<Track>();
		currTrackObj = road[numTracks - 1];
		currTrack = currTrackObj.GetComponent<Track>();
		
		// Stage 2 spawns a car and an oncoming car on every call without advancing. Stages 3, 4, 6
		// to 10 and 11 each advance once. Stages 0, 1, 5 and 12 or more place nothing here.
		if (tutCounter == 2) {
			SpawnCar(false);
			SpawnCarReversed();
		} else if (tutCounter == 3) {
			SpawnOilLine();
		} else if (tutCounter == 4) {
			SpawnTut1End();
		} else if (tutCounter >= 6 && tutCounter <= 10) {
			SpawnCarLine();
		} else if (tutCounter == 11) {
			SpawnCarLineEnd();
		}

        // Post-increment compares the old value, so the hint turns on during the seventh call, and
        // only then.
        if (goodJobCounter++ == 6) {
            takedownTut.SetActive(true);
        }

    }

	/// <summary>
	/// Trace: a counter of 5 becomes 4, spawns coin packs, skips the magnet and ends at 3. A
	/// counter of 2 spawns coins and a magnet and ends at 1. A counter of 1 or below only gets the
	/// magnet.
	/// </summary>
	private void AdrenalineStep() {		
		if (Adrenaline.instance.counter == 5) {
			Adrenaline.instance.counter--;
		}
		if (Adrenaline.instance.counter > 1) {
			SpawnCoinPacks();
		} 
		if (Adrenaline.instance.counter < 3) {
            PickUps.instance.magnetTimer = 3.5f;
			PickUps.instance.magnetParticle.Play();
		}
		Adrenaline.instance.counter--;
	}

	/// <summary>
	/// Only the city set exists; it points Forward at tracksForward.
	/// </summary>
	private void SetScenario() {
		// City
		Forward = tracksForward;
	}
	
	/// <summary>
	/// Same selection rule as Start, so the road alternates spacer and random segments. The new
	/// segment is appended to road by way of currTrackObj.
	/// </summary>
	private void SpawnTrack() {
		int rnd = 0;
		if (forceEmpty) {
			rnd = Forward.Count - 1;
			forceEmpty = false;
		} else {
			do {
				rnd = UnityEngine.Random.Range(2, Forward.Count - 1);
			}
			while(rnd == lastTrackID || rnd == lastTrackID2 || rnd == lastTrackID3 || rnd == lastTrackID4);

			lastTrackID4 = lastTrackID3;
			lastTrackID3 = lastTrackID2;
			lastTrackID2 = lastTrackID;
			lastTrackID = rnd;
			forceEmpty = true;
		}

        Instantiate_Track(Forward[rnd], currTrack.end.position, currTrack.end.rotation, rnd);
        road.Add(currTrackObj);
	}

	/// <summary>
	/// The random offsets are added in world axes and are not rotated by the spawn point. Props are
	/// parented to currTrackObj so they travel with the segment into and out of the pool.
	/// </summary>
	private void SpawnBackground() {
		Vector3 randPositionFarL = new Vector3(UnityEngine.Random.Range(-250f, -100f), 0f, UnityEngine.Random.Range(-5f, 5f));
		int rnd = UnityEngine.Random.Range(0, backgroundFar.Count);
		GameObject bckFL = Instantiate(backgroundFar[rnd], currTrack.spawnPointL.position + randPositionFarL, currTrack.spawnPointL.rotation) as GameObject;
		bckFL.transform.parent = currTrackObj.transform;

		Vector3 randPositionFarR = new Vector3(UnityEngine.Random.Range(100f, 250f), 0f, UnityEngine.Random.Range(-5f, 5f));
		rnd = UnityEngine.Random.Range(0, backgroundFar.Count);
		GameObject bckFR = Instantiate(backgroundFar[rnd], currTrack.spawnPointR.position + randPositionFarR, currTrack.spawnPointR.rotation) as GameObject;
		bckFR.transform.parent = currTrackObj.transform;
		
		// Far props are always placed; close props are skipped only when currScenario is 2.
		if (currScenario == 2) {
			return;
		}
		
		Vector3 randPositionCloseR = new Vector3(UnityEngine.Random.Range(-10f, 30f), 0f, UnityEngine.Random.Range(-2f, 2f));
		rnd = UnityEngine.Random.Range(0, backgroundClose.Count);
		GameObject bckCR = Instantiate(backgroundClose[rnd], currTrack.spawnPointR.position + randPositionCloseR, currTrack.spawnPointR.rotation) as GameObject;
		bckCR.transform.parent = currTrackObj.transform;

		Vector3 randPositionCloseL = new Vector3(UnityEngine.Random.Range(-30f, 10f), 0f, UnityEngine.Random.Range(-2f, 2f));
		rnd = UnityEngine.Random.Range(0, backgroundClose.Count);
		GameObject bckCL = Instantiate(backgroundClose[rnd], currTrack.spawnPointL.position + randPositionCloseL, currTrack.spawnPointL.rotation) as GameObject;
		bckCL.transform.parent = currTrackObj.transform;
	}

	/// <summary>
	/// Places seven cars side by side at lateral offsets -4, -2, 0, 2, 4, 6 and 8, each 30 to 32
	/// units ahead of the segment's dynamic origin.
	/// </summary>
	private void SpawnCarLine() {
		for (float i = -4f; i <= 8f; i += 2f){
            int rnd = UnityEngine.Random.Range(0, Enemies.instance.cars.Count);
			GameObject tempCar = Instantiate(Enemies.instance.cars[rnd]) as GameObject;
			// Prefab 0 is flagged as a taxi and prefab 1 as police, in every car spawner here.
			if (rnd == 0) {				
				tempCar.GetComponent<BotCar>().isTaxi = true;
			} else if (rnd == 1) {
				tempCar.GetComponent<BotCar>().isPolice = true;
			}
			tempCar.transform.parent = currTrack.dynamicObjects.transform;
			// Zeroing the local transform puts the car at the segment's dynamic origin. The
			// Translate calls below then move it in that local frame.
			tempCar.transform.localPosition = Vector3.zero;
			tempCar.transform.localRotation = Quaternion.identity;
			tempCar.transform.Translate(Vector3.forward * UnityEngine.Random.Range(30f, 32f));
			tempCar.transform.Translate(Vector3.right * i);
			tempCar.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
		}
		
		tutCounter++;
	}

	/// <summary>
	/// Stage 11 only advances the counter, closing the car-line stage.
	/// </summary>
	private void SpawnCarLineEnd() {
		tutCounter++;
	}
	
	/// <summary>
	/// Puts one car in a random free forward lane. When walls are allowed, after 200 s an edge lane
	/// gets a short wall instead.
	/// </summary>
	private void SpawnCar(bool canSpawnWall) {
		int rnd = 0;
		// Never ends if all four lanes are already occupied.
		do {
			rnd = UnityEngine.Random.Range(0, 4);
		} while (currTrack.isCar[rnd]);
		
		if (canSpawnWall && Time.timeSinceLevelLoad > diffTimer[2]) {
			if (rnd == 0 || rnd == 3) {
				if (isCoins) {
					SpawnRoadWallShort(rnd);
					return;
				}
			}
		}
		
		int car = UnityEngine.Random.Range(0, Enemies.instance.cars.Count);
		GameObject tempCar = Instantiate(Enemies.instance.cars[car]) as GameObject;
		if (car == 0) {				
			tempCar.GetComponent<BotCar>().isTaxi = true;
		} else if (car == 1) {
			tempCar.GetComponent<BotCar>().isPolice = true;
		}
		tempCar.transform.parent = currTrack.dynamicObjects.transform;
		tempCar.transform.localPosition = Vector3.zero;
		tempCar.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempCar.transform.Translate(Vector3.forward * UnityEngine.Random.Range(13f, 18f));
		} else {
			// On a curved segment the distance is converted to degrees around the map point as d *
			// 180 / (pi * r), with r the point's local x. For d = 15 and r = 30 that is about 28.6
			// degrees.
			tempCar.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, UnityEngine.Random.Range(13f, 18f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		tempCar.transform.Translate(Vector3.right * carSlots[rnd]);
		tempCar.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
		// Marks the lane so later spawns on this segment avoid it.
		currTrack.isCar[rnd] = true;
	}

    /// <summary>
    /// Spawns the opening car on road[numTracks + 1], 30 units ahead and 2 units right, matching
    /// the player's current speed. It overwrites currTrack as a side effect.
    /// </summary>
    private void SpawnIntroCar() {
        currTrack = road[numTracks + 1].GetComponent<Track>();

        int rnd = UnityEngine.Random.Range(0, Enemies.instance.cars.Count);

        tutCarObj = Instantiate(Enemies.instance.cars[rnd]) as GameObject;        

        tutCarObj.transform.parent = currTrack.dynamicObjects.transform;
        tutCarObj.transform.localPosition = Vector3.zero;
        tutCarObj.transform.localRotation = Quaternion.identity;
        tutCarObj.transform.Translate(Vector3.forward * 30f);
        tutCarObj.transform.Translate(Vector3.right * 2f);

        tutCarObj.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
        tutCarObj.GetComponent<BotCar>().speed = Movement.instance.speed;       
        // SendMessage reaches every component on the car's GameObject that has a GoGoGo method.
        tutCarObj.GetComponent<BotCar>().SendMessage("GoGoGo");
        // Unparenting keeps the car out of the segment, so pooling or resetting that segment does
        // not take it along.
        tutCarObj.transform.parent = null;

    }

    /// <summary>
    /// While the intro car is kinematic, moves it at most 0.25 units per fixed step toward a point
    /// one unit past the player along world z, and holds its world x at 2.
    /// </summary>
    private void FixedUpdate() {
        if (tutCarObj != null && tutCarObj.rigidbody.isKinematic) {
            Vector3 pos = tutCarObj.transform.position;
            pos = Vector3.MoveTowards(pos, PlayerInit.instance.transform.position + Vector3.forward, 0.25f);
            pos.x = 2f;
            tutCarObj.transform.position = pos;
        }

    }

	
	/// <summary>
	/// Puts a long wall on the side opposite an occupied edge lane and marks the two lanes it
	/// covers. If neither edge lane is occupied, the wall stays at offset 0 and no lane is marked.
	/// </summary>
	private void SpawnRoadWallLong() {
		int rnd = UnityEngine.Random.Range(0, Enemies.instance.roadWallsLong.Count);
		GameObject tempRoadWall = Instantiate(Enemies.instance.roadWallsLong[rnd]) as GameObject;
		tempRoadWall.transform.parent = currTrack.dynamicObjects.transform;
		tempRoadWall.transform.localPosition = Vector3.zero;
		tempRoadWall.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempRoadWall.transform.Translate(Vector3.forward * 40f);
		} else {
			// 3600 * 2 equals 40 * 180, so this is the curved-segment form of the same 40-unit
			// distance used on straight segments.
			tempRoadWall.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 3600f * 2f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		if (currTrack.isCar[0]) {
			tempRoadWall.transform.Translate(Vector3.right * roadWallSlots[1]);
			currTrack.isCar[2] = true;
			currTrack.isCar[3] = true;
		} else if (currTrack.isCar[3]) {
			tempRoadWall.transform.Translate(Vector3.right * roadWallSlots[0]);
			currTrack.isCar[0] = true;
			currTrack.isCar[1] = true;
		}
	}

	/// <summary>
	/// Final obstacle wave: long walls at offsets -3, 1 and 7 and a short wall in lane 1, all 40
	/// units ahead. It then schedules the end panel.
	/// </summary>
	private void SpawnTut1End() {
		int rnd = UnityEngine.Random.Range(0, Enemies.instance.roadWallsLong.Count);
		GameObject tempRoadWall = Instantiate(Enemies.instance.roadWallsLong[rnd]) as GameObject;
		tempRoadWall.transform.parent = currTrack.dynamicObjects.transform;
		tempRoadWall.transform.localPosition = Vector3.zero;
		tempRoadWall.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempRoadWall.transform.Translate(Vector3.forward * 40f);
		} else {
			tempRoadWall.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 3600f * 2f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}		
		tempRoadWall.transform.Translate(Vector3.right * -3f);
		
		rnd = UnityEngine.Random.Range(0, Enemies.instance.roadWallsLong.Count);
		tempRoadWall = Instantiate(Enemies.instance.roadWallsLong[rnd]) as GameObject;
		tempRoadWall.transform.parent = currTrack.dynamicObjects.transform;
		tempRoadWall.transform.localPosition = Vector3.zero;
		tempRoadWall.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempRoadWall.transform.Translate(Vector3.forward * 40f);
		} else {
			tempRoadWall.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 3600f * 2f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}		
		tempRoadWall.transform.Translate(Vector3.right * 1f);
		
		rnd = UnityEngine.Random.Range(0, Enemies.instance.roadWallsLong.Count);
		tempRoadWall = Instantiate(Enemies.instance.roadWallsLong[rnd]) as GameObject;
		tempRoadWall.transform.parent = currTrack.dynamicObjects.transform;
		tempRoadWall.transform.localPosition = Vector3.zero;
		tempRoadWall.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempRoadWall.transform.Translate(Vector3.forward * 40f);
		} else {
			tempRoadWall.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 3600f * 2f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}		
		tempRoadWall.transform.Translate(Vector3.right * 7f);
		
		// Lane 1 lies at offset 4, between the long walls at 1 and 7.
		SpawnRoadWallShort(1);
		
		tutCounter++;
		
		// Invoke finds the method by its name string, so renaming EndTutorial silently stops the
		// panel from appearing.
		Invoke("EndTutorial", 5.5f);
	}

	private void EndTutorial() {
		endPanel.SetActive(true);
	}
	
	/// <summary>
	/// Puts a short wall 40 units ahead in the given forward lane and marks that lane as taken.
	/// </summary>
	private void SpawnRoadWallShort(int pos) {
		int rnd = UnityEngine.Random.Range(0, Enemies.instance.roadWallsShort.Count);
		GameObject tempRoadWall = Instantiate(Enemies.instance.roadWallsShort[rnd]) as GameObject;
		tempRoadWall.transform.parent = currTrack.dynamicObjects.transform;
		tempRoadWall.transform.localPosition = Vector3.zero;
		tempRoadWall.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempRoadWall.transform.Translate(Vector3.forward * 40f);
		} else {
			tempRoadWall.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 3600f * 2f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		tempRoadWall.transform.Translate(Vector3.right * carSlots[pos]);
		currTrack.isCar[pos] = true;
	}
	
	/// <summary>
	/// Places 30 coins: a zigzag of ten at 0 to 45 units ahead using coinPackPos, plus two straight
	/// rows at offsets 8 and -4, placed 2.5 units after each zigzag coin.
	/// </summary>
	private void SpawnCoinPacks() {	
		for (int i = 0; i < 10; i++) {
			GameObject tempCoin = Instantiate(PickUps.instance.coin) as GameObject;
			tempCoin.transform.parent = currTrack.dynamicObjects.transform;
			tempCoin.transform.localPosition = Vector3.zero;
			tempCoin.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempCoin.transform.Translate(Vector3.forward * (i * 5f));
			} else {
				tempCoin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, i * 5f * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			tempCoin.transform.Translate(Vector3.right * coinPackPos[i]);

			tempCoin = Instantiate(PickUps.instance.coin) as GameObject;
			tempCoin.transform.parent = currTrack.dynamicObjects.transform;
			tempCoin.transform.localPosition = Vector3.zero;
			tempCoin.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempCoin.transform.Translate(Vector3.forward * (i * 5f + 2.5f));
			} else {
				tempCoin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 5f + 2.5f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			tempCoin.transform.Translate(Vector3.right * 8f);
			
			tempCoin = Instantiate(PickUps.instance.coin) as GameObject;
			tempCoin.transform.parent = currTrack.dynamicObjects.transform;
			tempCoin.transform.localPosition = Vector3.zero;
			tempCoin.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempCoin.transform.Translate(Vector3.forward * (i * 5f + 2.5f));
			} else {
				tempCoin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 5f + 2.5f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			tempCoin.transform.Translate(Vector3.right * -4f);
		}
	}
	
	/// <summary>
	/// Spawns nothing unless isCoins is set. After 200 s, an occupied edge lane gets a long wall on
	/// the opposite side; otherwise a normal car is spawned.
	/// </summary>
	private void SpawnCar2() {
		if (!isCoins) {
			return;
		}
		
		if (Time.timeSinceLevelLoad > diffTimer[2]) {
			if (currTrack.isCar[0] || currTrack.isCar[3]) {
				SpawnRoadWallLong();
				return;
			}
		}
		
		SpawnCar(false);
	}
	
	/// <summary>
	/// Places an oncoming car at the segment's end, in one of the two reversed lanes.
	/// </summary>
	private void SpawnCarReversed() {
        int car = UnityEngine.Random.Range(0, Enemies.instance.cars.Count);
		GameObject tempCar = Instantiate(Enemies.instance.cars[car]) as GameObject;
		if(car == 0) {				
			tempCar.GetComponent<BotCar>().isTaxi = true;
		} else if (car == 1) {
			tempCar.GetComponent<BotCar>().isPolice = true;
		}
		tempCar.transform.parent = currTrack.dynamicObjects.transform;
		int rnd = UnityEngine.Random.Range(0, 2);

        // rotating car at the beginning
		
		tempCar.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
		tempCar.transform.position = currTrack.end.position;
		tempCar.transform.rotation = currTrack.end.rotation;
		tempCar.transform.Translate(Vector3.right * carSlotsReversed[rnd]);
		// Only the body is turned around. Negating the speed makes it drive back toward the
		// player, and isReversed is set alongside.
		tempCar.GetComponent<BotCar>().car.transform.Rotate(Vector3.up, 180f, Space.Self);
		tempCar.GetComponent<BotCar>().speed *= -1f;
		tempCar.GetComponent<BotCar>().isReversed = true;
		currTrack.isCarReversed[rnd] = true;
	}
	
	/// <summary>
	/// Places a barrier in a random oncoming lane, 2 to 15 units back from the segment's end.
	/// </summary>
	private void SpawnBlockadeReversed() {
		int rnd = UnityEngine.Random.Range(0, Enemies.instance.automaticBarriers.Count);
		GameObject tempBlockade = Instantiate(Enemies.instance.automaticBarriers[rnd]) as GameObject;
		tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
		int slot = UnityEngine.Random.Range(0, 2);
		tempBlockade.transform.position = currTrack.end.position;
		tempBlockade.transform.rotation = currTrack.end.rotation;
		tempBlockade.transform.Translate(Vector3.right * carSlotsReversed[slot]);
		if (currTrack.type == 0) {
			tempBlockade.transform.Translate(Vector3.forward * -UnityEngine.Random.Range(2f, 15f));
		} else {
			tempBlockade.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, -UnityEngine.Random.Range(2f, 15f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		currTrack.isCarReversed[slot] = true;	
	}
	
	/// <summary>
	/// On a straight segment, a long blockade has a 50% chance when the previous segment has none.
	/// Otherwise a short one is placed only if the previous segment has neither kind. When no
	/// branch matches, nothing is placed.
	/// </summary>
	private void SpawnBlockade() {		
		if (currTrack.type == 0 && UnityEngine.Random.Range(0, 2) == 0 && !prevTrack.isBlockadeLong) {
			int rnd = UnityEngine.Random.Range(0, Enemies.instance.blockadesLong.Count);
			GameObject tempBlockade = Instantiate(Enemies.instance.blockadesLong[rnd]) as GameObject;
			tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
			tempBlockade.transform.localPosition = Vector3.zero;
			tempBlockade.transform.localRotation = Quaternion.identity;
			currTrack.isBlockadeLong = true;
		} else if (!prevTrack.isBlockadeLong && !prevTrack.isBlockadeShort) {
			int rnd = UnityEngine.Random.Range(0, Enemies.instance.blockadesShort.Count);
			GameObject tempBlockade = Instantiate(Enemies.instance.blockadesShort[rnd]) as GameObject;
			tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
			tempBlockade.transform.localPosition = Vector3.zero;
			tempBlockade.transform.localRotation = Quaternion.identity;
			currTrack.isBlockadeShort = true;
		}
	}
	
	/// <summary>
	/// Three short blockades, each 0 to 25 units ahead. Integer Random.Range gives lateral offsets
	/// of 2 or 4, 6 or 8, and -4, -2 or 0.
	/// </summary>
	private void SpawnBlockadeOnRoad() {
		int rnd = UnityEngine.Random.Range(0, Enemies.instance.blockadesShort.Count);
		GameObject tempBlockade = Instantiate(Enemies.instance.blockadesShort[rnd]) as GameObject;
		tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
		tempBlockade.transform.localPosition = Vector3.zero;
		tempBlockade.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempBlockade.transform.Translate(Vector3.forward * UnityEngine.Random.Range(0f, 25f));
		} else {
			tempBlockade.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, UnityEngine.Random.Range(0f, 25f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		tempBlockade.transform.Translate(Vector3.right * UnityEngine.Random.Range(1, 3) * 2f);
		
		rnd = UnityEngine.Random.Range(0, Enemies.instance.blockadesShort.Count);
		tempBlockade = Instantiate(Enemies.instance.blockadesShort[rnd]) as GameObject;
		tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
		tempBlockade.transform.localPosition = Vector3.zero;
		tempBlockade.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempBlockade.transform.Translate(Vector3.forward * UnityEngine.Random.Range(0f, 25f));
		} else {
			tempBlockade.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, UnityEngine.Random.Range(0f, 25f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		tempBlockade.transform.Translate(Vector3.right * UnityEngine.Random.Range(3, 5) * 2f);
		
		rnd = UnityEngine.Random.Range(0, Enemies.instance.blockadesShort.Count);
		tempBlockade = Instantiate(Enemies.instance.blockadesShort[rnd]) as GameObject;
		tempBlockade.transform.parent = currTrack.dynamicObjects.transform;
		tempBlockade.transform.localPosition = Vector3.zero;
		tempBlockade.transform.localRotation = Quaternion.identity;
		if (currTrack.type == 0) {
			tempBlockade.transform.Translate(Vector3.forward * UnityEngine.Random.Range(0f, 25f));
		} else {
			tempBlockade.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, UnityEngine.Random.Range(0f, 25f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
		}
		tempBlockade.transform.Translate(Vector3.right * UnityEngine.Random.Range(-2, 1) * 2f);
	}
	
	/// <summary>
	/// For i = -3, 1 and 5, places oil at 24 units ahead and offset i, and at 27 units ahead and
	/// offset i + 2. That makes six slicks at offsets -3, 1, 5 and -1, 3, 7.
	/// </summary>
	private void SpawnOilLine() {
		for (int i = -3; i <= 5; i += 4){
			GameObject tempOil = Instantiate(PickUps.instance.oil) as GameObject;
			tempOil.transform.parent = currTrack.dynamicObjects.transform;
			tempOil.transform.localPosition = Vector3.zero;
			tempOil.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempOil.transform.Translate(Vector3.forward * 24f);
			} else {
				tempOil.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 24f * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			tempOil.transform.Translate(Vector3.right * i);
			
			tempOil = Instantiate(PickUps.instance.oil) as GameObject;
			tempOil.transform.parent = currTrack.dynamicObjects.transform;
			tempOil.transform.localPosition = Vector3.zero;
			tempOil.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempOil.transform.Translate(Vector3.forward * 27f);
			} else {
				tempOil.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 27f * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			tempOil.transform.Translate(Vector3.right * (i + 2f));
		}
		
		tutCounter++;	
	}
	
	/// <summary>
	/// Without coins, this cycles between one special pickup and six oil chances after 40 s. With
	/// coins, it lays a seven-coin trail in lane 1 or 2, and then always adds a five-coin trail in
	/// the oncoming lanes.
	/// </summary>
	private void SpawnPickUps() {
		if (!isCoins) {
			int rnd = UnityEngine.Random.Range(0, 3);
			if (Time.timeSinceLevelLoad > diffTimer[0] && oilCounter != 0) {
				oilCounter--;
				// Past 200 s every chance becomes oil; before that, two draws in three do.
				if (Time.timeSinceLevelLoad > diffTimer[2] || UnityEngine.Random.Range(0, 3) != 0) {
					GameObject tempOil = Instantiate(PickUps.instance.oil) as GameObject;
					tempOil.transform.parent = currTrack.dynamicObjects.transform;
					tempOil.transform.localPosition = Vector3.zero;
					tempOil.transform.localRotation = Quaternion.identity;
					if (currTrack.type == 0) {
						tempOil.transform.Translate(Vector3.forward * 24f);
					} else {
						tempOil.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 24f * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
					}
					tempOil.transform.Translate(Vector3.right * pickupSlots[rnd]);
				}
				
			} else if (Time.timeSinceLevelLoad > diffTimer[0]) {
				GameObject tempPickUp;
				// Resetting to 6 makes the next six eligible calls oil chances before another
				// special pickup.
				oilCounter = 6;
				// A revive has a 1 in 16 chance; otherwise nitro or magnet is chosen with equal
				// odds.
				if (pickupFactor > 0 && UnityEngine.Random.Range(0, 16) == 0) {
					tempPickUp = Instantiate(PickUps.instance.revive) as GameObject;
				} else {
					if (UnityEngine.Random.Range(0, 2) == 0) {
						tempPickUp = Instantiate(PickUps.instance.nitro) as GameObject;
					} else {
						tempPickUp = Instantiate(PickUps.instance.magnet) as GameObject;
					}
				}
				tempPickUp.transform.parent = currTrack.dynamicObjects.transform;
				tempPickUp.transform.localPosition = Vector3.zero;
				tempPickUp.transform.localRotation = Quaternion.identity;
				if (currTrack.type == 0) {
					tempPickUp.transform.Translate(Vector3.forward * 25f);
				} else {
					tempPickUp.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 25f * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
				}
				tempPickUp.transform.Translate(Vector3.right * pickupSlots[rnd]);
			}
		} else {
			int posForSkip = 0;
			int slotsType = 0;
			// Starts in lane 1 or 2 and switches to the other lane if the chosen one is free. So
			// if either middle lane holds a car, the trail ends up on an occupied one.
			int rnd = UnityEngine.Random.Range(1, 3);
			if (rnd == 1 && !currTrack.isCar[rnd]) {
				rnd++;
			} else if (rnd == 2 && !currTrack.isCar[rnd]) {
				rnd--;
			}
			// When the trail's lane is occupied, posForSkip picks the free neighbour to swerve
			// into: 1 for left, 2 for right, random if both are free, and 0 to stay straight if
			// neither is free.
			if (currTrack.isCar[rnd]) {
				if (!currTrack.isCar[rnd - 1] && !currTrack.isCar[rnd + 1]) {
					posForSkip = UnityEngine.Random.Range(1, 3);
				} else if (!currTrack.isCar[rnd - 1]) {
					posForSkip = 1;
				} else if (!currTrack.isCar[rnd + 1]) {
					posForSkip = 2;
				}
			} else {
				// On a free lane: one time in three, slotsType 10 gives a straight trail.
				// Otherwise ±1 bends the trail toward a free neighbour, and 0 keeps it straight
				// when neither neighbour is free.
				if (UnityEngine.Random.Range(0, 3) == 0) {
					slotsType = 10;
				} else {
					if (rnd == 1 && !currTrack.isCar[rnd - 1]) {
						slotsType = -1;
					} else if (rnd == 1 && !currTrack.isCar[rnd + 1]) {
						slotsType = 1;
					} else if (rnd == 2 && !currTrack.isCar[rnd + 1]) {
						slotsType = 1;
					} else if (rnd == 2 && !currTrack.isCar[rnd - 1]) {
						slotsType = -1;
					}
				}
			}
			// Seven coins at 4.5-unit spacing, from 20.5 to 47.5 units ahead.
			for (int i = 4; i < 11; i++){
				GameObject tempCoin = Instantiate(PickUps.instance.coin) as GameObject;
				tempCoin.transform.parent = currTrack.dynamicObjects.transform;
				tempCoin.transform.localPosition = Vector3.zero;
				tempCoin.transform.localRotation = Quaternion.identity;
				if (currTrack.type == 0) {
					tempCoin.transform.Translate(Vector3.forward * (i * 4.5f + 2.5f));
				} else {
					tempCoin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 4.5f + 2.5f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
				}
				tempCoin.transform.Translate(Vector3.right * carSlots[rnd]);
				if (slotsType == 0) {
					// The shift grows from 0.35 to 2 units from the third coin onward, so the last
					// coins sit a full lane left of the car.
					if (posForSkip == 1) {
						if (i == 6) {
							tempCoin.transform.Translate(Vector3.right * -0.35f);
						} else if (i == 7) {
							tempCoin.transform.Translate(Vector3.right * -1f);
						} else if (i == 8) {
							tempCoin.transform.Translate(Vector3.right * -1.65f);
						} else if (i == 9 || i == 10) {
							tempCoin.transform.Translate(Vector3.right * -2f);
						}
					} else if (posForSkip == 2) {
						if (i == 6) {
							tempCoin.transform.Translate(Vector3.right * 0.35f);
						} else if (i == 7) {
							tempCoin.transform.Translate(Vector3.right * 1f);
						} else if (i == 8) {
							tempCoin.transform.Translate(Vector3.right * 1.65f);
						} else if (i == 9 || i == 10) {
							tempCoin.transform.Translate(Vector3.right * 2f);
						}
					}
				} else if (slotsType != 10) { // slottype = -1 || 1
					// Bulge of 0.75, 1.5, 1.5 and 0.75 units over coins 4 to 7, back in lane for 8
					// and 9, and 0.75 again for coin 10.
					if (i == 4 || i == 7 || i == 10) {
						tempCoin.transform.Translate(Vector3.right * slotsType * 0.75f);
					} else if (i == 5 || i == 6) {
						tempCoin.transform.Translate(Vector3.right * slotsType * 1.5f);
					}
				}
			}
			currTrack.isCoin[rnd] = true;
			// Also marks the neighbour lane the bulge reached.
			if (slotsType != 0 && slotsType != 10) {
				currTrack.isCoin[rnd + slotsType] = true;
			}
		}

		
		// Five coins at 5, 15, 25, 35 and 45 units ahead. They start in one oncoming lane and
		// shift 2 units toward the other for the last two coins.
		for (int i = 1; i < 10; i += 2){
			GameObject tempCoin = Instantiate(PickUps.instance.coin) as GameObject;
			tempCoin.transform.parent = currTrack.dynamicObjects.transform;
			tempCoin.transform.localPosition = Vector3.zero;
			tempCoin.transform.localRotation = Quaternion.identity;
			if (currTrack.type == 0) {
				tempCoin.transform.Translate(Vector3.forward * (i * 5f));
			} else {
				tempCoin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, i * 5 * 180 / (3.141f * currTrack.mapPoint.point.localPosition.x));
			}
			if (currTrack.isCarReversed[0]) {
				tempCoin.transform.Translate(Vector3.right * carSlotsReversed[0]);
				if (i > 6) {
					tempCoin.transform.Translate(Vector3.right * 2f);
				}
			} else {
				tempCoin.transform.Translate(Vector3.right * carSlotsReversed[1]);
				if (i > 6) {
					tempCoin.transform.Translate(Vector3.right * -2f);
				}
			}
		}
	}
	
	/// <summary>
	/// Clears spawned objects on every live segment and zeroes the adrenaline counter.
	/// </summary>
	public void ResetAllDynamic() {
		for (int i = 0; i < road.Count; i++) {
			road[i].GetComponent<Track>().ResetDynamicObjects();
		}
		Adrenaline.instance.counter = 0;	
	}
	
	/// <summary>
	/// Puts the player 2 units right of road[1]'s end and moves them back by 2 * (speed - minSpeed)
	/// + 2. For a speed of 20 and minSpeed of 15, that is 12 units.
	/// </summary>
	public void SetStartPosition() {
		Track track = road[1].GetComponent<Track>();
		PlayerInit.instance.transform.position = track.end.position;
		PlayerInit.instance.transform.rotation = track.end.rotation;
		PlayerInit.instance.transform.Translate(Vector3.right * 2);
		float speedDiff = (2f * (Movement.instance.speed - Movement.instance.minSpeed));
		if (track.type == 0) {
			PlayerInit.instance.transform.Translate(Vector3.forward * -(speedDiff + 2f));
		} else {
			PlayerInit.instance.transform.RotateAround(track.mapPoint.point.position, Vector3.up, -(speedDiff + 2f) * 180f / (3.141f * track.mapPoint.point.localPosition.x));
		}
        Movement.instance.SetPoint(track.mapPoint.point);
	}
	

    /// <summary>
    /// Clears the segment's spawned objects, queues it under its id and deactivates it. The id must
    /// be a valid pool index.
    /// </summary>
    void Destroy_Track(GameObject go) {
        poolTrack = go.GetComponent<Track>();
        poolTrack.ResetDynamicObjects();
        pool[poolTrack.id].Enqueue(go);
        go.SetActive(false);        
    }
}
