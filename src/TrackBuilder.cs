/*
 * Builds and recycles an endless road of Track segments, and fills one segment per step with
 * traffic, obstacles and pickups. Start lays out numTracks + numTracksExtra forward segments.
 * After that, each NextTrack call does three things: it parks the oldest segment in a per-scenario
 * pool, attaches a new forward, turning or tunnel piece at the far end through SpawnTrack, and
 * then fills road[numTracks - 1]. What gets spawned on that segment is decided by a priority chain
 * of shared counters (tutorial, adrenaline, special sequence, speed-up). Failing those, isCoins
 * alternates normal segments between a traffic-heavy layout and a pickup-heavy layout. Most
 * thresholds are seconds since level load held in diffTimer, and every placement helper uses the
 * same rule to turn a distance along a straight or curved segment into a transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackBuilder : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the builder through this field.
    /// </summary>
    public static TrackBuilder instance;

    /// <summary>
    /// When false, SpawnTrack never picks Forward index 1, the entry that calls SwitchScenario.
    /// </summary>
    public bool canSwitchScenario = true;
    /// <summary>
    /// When false, SpawnTrack never picks Forward index 0, the entry that starts a tunnel run.
    /// </summary>
    public bool canSpawntunnel = true;
    /// <summary>
    /// When false, NextTrack hands each segment to SpecialsManager.SpawnTrack instead of running
    /// its own spawners; tutorial and adrenaline steps still take priority.
    /// </summary>
    public bool canSpawnDynamic = true;

    /// <summary>
    /// World position of the very first segment, which is placed with identity rotation.
    /// </summary>
    public Vector3 firstPos;
    /// <summary>
    /// road always holds numTracks + numTracksExtra segments. NextTrack fills road[numTracks - 1],
    /// so numTracksExtra built but still unfilled segments lie beyond it.
    /// </summary>
    public int numTracks;
    public int numTracksExtra;
    /// <summary>
    /// Active segments, oldest first. New segments are appended and NextTrack removes index 0, so
    /// the count stays constant after Start.
    /// </summary>
    private List<GameObject> road;
    /// <summary>
    /// Working pair. While the road is being built they point at the segment just placed, whose end
    /// is where the next one attaches. After NextTrack they point at the segment being filled,
    /// which every spawn helper uses.
    /// </summary>
    private GameObject currTrackObj;
    private Track currTrack;
    /// <summary>
    /// Segment just before the filled one; SpawnBlockade reads its flags so that blockades are not
    /// stacked on consecutive segments.
    /// </summary>
    private Track prevTrack;
    /// <summary>
    /// Net turn count. SpawnTrack keeps it within -1..1, so the road never turns twice in the same
    /// direction without turning back in between.
    /// </summary>
    private int currTurn;
    /// <summary>
    /// True from the moment Forward[0] is placed until SpawnTunnel places Tunnel[0]; while it is
    /// set, SpawnTrack builds only tunnel pieces.
    /// </summary>
    private bool isTunnel;
    /// <summary>
    /// Set when a tunnel run ends, so that the next segment is forward and comes from the random
    /// pick.
    /// </summary>
    private bool forceForward;
    /// <summary>
    /// Flips after every normal NextTrack step, so normal segments alternate between the two
    /// layouts; it starts true.
    /// </summary>
    private bool isCoins = true;
    /// <summary>
    /// When true, the next forward segment is the last Forward entry. It is set after each random
    /// forward pick, so forward segments alternate between a random pick and that entry.
    /// </summary>
    private bool forceEmpty = true;
    /// <summary>
    /// Seconds since level load at which difficulty steps in. Speed level n rises once the time
    /// reaches diffTimer[n], and individual spawners compare against single entries (pickups start
    /// after diffTimer[0], road walls after diffTimer[3]). Headstart shifts all four values down.
    /// </summary>
    private float[] diffTimer = new float[] { 55, 160, 230, 310 };
    /// <summary>
    /// Lateral offsets used as lanes. Indexes 0 to 3 are the forward lanes tracked in Track.isCar,
    /// 4 and 5 are the two negative offsets, and 6 is x 0.
    /// </summary>
    private float[] carSlots = new float[] { 2, 4, 6, 8, -2, -4, 0 };
    /// <summary>
    /// Oncoming lanes at x -4 and -2; the index matches Track.isCarReversed.
    /// </summary>
    private float[] carSlotsReversed = new float[] { -4, -2 };
    /// <summary>
    /// Offsets between the forward lanes, used for oil and power-ups.
    /// </summary>
    private float[] pickupSlots = new float[] { 3, 5, 7 };
    /// <summary>
    /// Offsets for long walls and moving blockades. SpawnRoadWallLong claims lanes 0 and 1 at x 3
    /// and lanes 2 and 3 at x 7.
    /// </summary>
    private float[] roadWallSlots = new float[] { 3, 7 };
    /// <summary>
    /// Lateral offset for each of the ten weaving coins in SpawnCoinPacks.
    /// </summary>
    private float[] coinPackPos = new float[] { 2, 4, 6, 6, 4, 2, 0, -2, -2, 0 };
    /// <summary>
    /// Normal steps left before a special sequence. At 3 the sequence starts; it runs for the
    /// values 3, 2, 1 and 0, then resets to 30.
    /// </summary>
    private int specialCounter = 30;
    /// <summary>
    /// Last four random forward ids, newest first; a new random pick must differ from all four.
    /// </summary>
    private int lastTrackID = -1;
    private int lastTrackID2 = -1;
    private int lastTrackID3 = -1;
    private int lastTrackID4 = -1;
    /// <summary>
    /// Taken from CarStats for the player's car; revive pickups only appear when it is above zero.
    /// </summary>
    private float pickupFactor;
    /// <summary>
    /// Non-coin steps left until the next power-up; reset to 6 each time one spawns.
    /// </summary>
    private int oilCounter;
    /// <summary>
    /// Pattern of the current special sequence, drawn once at its first step and kept for all four.
    /// </summary>
    private int specialRand;
    /// <summary>
    /// Parked segments, indexed [scenario, category][prefab id], where category 0 is forward, 1
    /// left, 2 right and 3 tunnel. InitPool builds the queues, Destroy_Track fills them and
    /// Instantiate_Track drains them.
    /// </summary>
    private Queue<GameObject>[,][] pool = new Queue<GameObject>[3, 4][];
    /// <summary>
    /// Counts tunnel pieces since Forward[0]; when it reaches 3, SpawnTunnel forces Tunnel[0].
    /// </summary>
    private int tunnelCounter;

    /// <summary>
    /// Scenario 0 prefabs. In every Forward list, index 0 starts a tunnel run, index 1 switches
    /// scenario and the last entry is the one forced on alternate forward segments; random picks
    /// come from the rest.
    /// </summary>
    public List<GameObject> tracksForward;
    public List<GameObject> tracksTunnel;
    public List<GameObject> tracksLeft;
    public List<GameObject> tracksRight;

    /// <summary>
    /// Scenario 1 and scenario 2 counterparts, which follow the same index layout.
    /// </summary>
    public List<GameObject> tracksForward2;
    public List<GameObject> tracksTunnel2;
    public List<GameObject> tracksLeft2;
    public List<GameObject> tracksRight2;

    public List<GameObject> tracksForward3;
    public List<GameObject> tracksTunnel3;
    public List<GameObject> tracksLeft3;
    public List<GameObject> tracksRight3;

    /// <summary>
    /// Aliases for the current scenario's lists, refreshed by SetScenario.
    /// </summary>
    private List<GameObject> Forward;
    private List<GameObject> Left;
    private List<GameObject> Right;
    private List<GameObject> Tunnel;

    /// <summary>
    /// Decoration prefabs shared by all scenarios; scenario 2 uses only the far ones.
    /// </summary>
    public List<GameObject> backgroundClose;
    public List<GameObject> backgroundFar;

    /// <summary>
    /// 0, 1 or 2. SwitchScenario cycles through these values, and SetScenario only responds to
    /// them.
    /// </summary>
    public int currScenario;

    /// <summary>
    /// Indexed by the speed level being left when it rises, so it needs one entry for each
    /// diffTimer step.
    /// </summary>
    public List<ParticleSystem> speedUpParticle;
    public ParticleSystem headstartParticle;
    /// <summary>
    /// Speed-up sequence counter. The trigger sets it to 6 (Headstart sets 5), and NextTrack counts
    /// it down once per call. At 4 the level rises, at 1 acceleration drops back, and while it is
    /// above 0 no normal traffic spawns.
    /// </summary>
    public int speedUpCounter;

    /// <summary>
    /// True until the tutorial has finished; read from PlayerPrefs in Awake.
    /// </summary>
    public bool isTutorial;
    private GameObject tutCarObj;
    /// <summary>
    /// Counts NextTrack calls during the tutorial; the values 7, 30 and 32 trigger its stages.
    /// </summary>
    public int tutCounter;

    /// <summary>
    /// Scratch reference shared by Instantiate_Track and Destroy_Track.
    /// </summary>
    private Track poolTrack;
    /// <summary>
    /// Parent for inactive pooled segments; InitPool recreates it as a child of this object.
    /// </summary>
    public GameObject Garbage;

    void Awake()
    {
        instance = this;
        road = new List<GameObject>();

        // A missing key reads as 0, so a first run starts in the tutorial.
        isTutorial = PlayerPrefs.GetInt("tutorial", 0) == 0 ? true : false;
    }

    void Start()
    {
        // Pools and scenario lists must exist before any segment is built.
        InitPool();
        SetScenario();

        pickupFactor = CarStats.pickupFactor[PlayerInit.instance.carID];

        // Integer Random.Range excludes its max, so the first segment is one of ids 2 to Count -
        // 2. It is never the tunnel starter, the scenario switch or the last entry, and it is not
        // added to the pool's bookkeeping beyond the scenario and id stamped below.
        int id = Random.Range(2, Forward.Count - 1);
        lastTrackID = id;
        currTrackObj = Instantiate(Forward[id], firstPos, Quaternion.identity) as GameObject;
        road.Add(currTrackObj);
        currTrack = currTrackObj.GetComponent<Track>();
        currTrack.scenario = currScenario;
        currTrack.id = id;

        // Builds the remaining segments, each at the end of the previous one. Because forceEmpty
        // starts true, the ids run last entry, random, last entry, random, and so on. The do loop
        // only ends when some id in 2..Count-2 lies outside the four recorded ones.
        for (int i = 1; i < numTracks + numTracksExtra; i++)
        {
            if (forceEmpty)
            {
                id = Forward.Count - 1;
                forceEmpty = false;
            }
            else
            {
                do
                {
                    id = Random.Range(2, Forward.Count - 1);
                } while (id == lastTrackID || id == lastTrackID2 || id == lastTrackID3 || id == lastTrackID4);
                lastTrackID4 = lastTrackID3;
                lastTrackID3 = lastTrackID2;
                lastTrackID2 = lastTrackID;
                lastTrackID = id;
                forceEmpty = true;
            }

            // Created directly rather than through the pool; scenario and id are stored so that
            // Destroy_Track can park the segment later.
            currTrackObj = Instantiate(Forward[id], currTrack.end.position, currTrack.end.rotation) as GameObject;
            road.Add(currTrackObj);
            currTrack = currTrackObj.GetComponent<Track>();
            currTrack.scenario = currScenario;
            currTrack.id = id;
            // The first segment gets no decorations; this call decorates each later one.
            SpawnBackground();
        }

        if (isTutorial)
        {
            SpawnIntroCar();
        }
    }

    void FixedUpdate()
    {
        if (isTutorial)
        {
            // During the tutorial, while the intro car's rigidbody is kinematic, the car is pulled
            // each physics step toward a point one unit ahead of the player along world z. It
            // moves at most 0.25 units per step, with x held at 2. Once NextTrack makes the
            // rigidbody non-kinematic, the takedown hint is hidden every step instead.
            if (tutCarObj.rigidbody.isKinematic)
            {
                Vector3 pos = tutCarObj.transform.position;
                pos = Vector3.MoveTowards(pos, PlayerInit.instance.transform.position + Vector3.forward, 0.25f);
                pos.x = 2;
                tutCarObj.transform.position = pos;
            }
            else
            {
                HUDButtons.instance.takedownTut.SetActive(false);
            }
        }
    }

    private void SpawnIntroCar()
    {
        // Uses the segment two beyond the filled one. This leaves currTrack pointing there, and
        // NextTrack resets it on its next call.
        currTrack = road[numTracks + 1].GetComponent<Track>();
        int id = Random.Range(0, Enemies.instance.cars.Count);
        tutCarObj = Instantiate(Enemies.instance.cars[id]) as GameObject;
        tutCarObj.transform.parent = currTrack.dynamicObjects.transform;
        tutCarObj.transform.localPosition = Vector3.zero;
        tutCarObj.transform.localRotation = Quaternion.identity;
        // Plain straight-line offsets in the segment's frame: 30 ahead and 2 to the right (lane
        // 0), with no curve conversion.
        tutCarObj.transform.Translate(Vector3.forward * 30);
        tutCarObj.transform.Translate(Vector3.right * 2);
        tutCarObj.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
        // Matches the player's current speed, so the car starts out alongside the run.
        tutCarObj.GetComponent<BotCar>().speed = Movement.instance.speed;
        tutCarObj.GetComponent<BotCar>().SendMessage("GoGoGo");
        // Unparented, so the car no longer follows the transform of the segment it started on.
        tutCarObj.transform.parent = null;
    }

    /// <summary>
    /// Creates one empty queue per prefab for every scenario and category. Queue indexes match list
    /// indexes, so a prefab list must not change length after this runs. A repeat call replaces
    /// every queue and destroys the previous Garbage; Unity destroys children with their parent, so
    /// the segments parked under it go too.
    /// </summary>
    public void InitPool()
    {
        pool[0, 0] = new Queue<GameObject>[tracksForward.Count];
        for (int i = 0; i < tracksForward.Count; i++)
        {
            pool[0, 0][i] = new Queue<GameObject> { };
        }
        pool[0, 1] = new Queue<GameObject>[tracksLeft.Count];
        for (int i = 0; i < tracksLeft.Count; i++)
        {
            pool[0, 1][i] = new Queue<GameObject> { };
        }
        pool[0, 2] = new Queue<GameObject>[tracksRight.Count];
        for (int i = 0; i < tracksRight.Count; i++)
        {
            pool[0, 2][i] = new Queue<GameObject> { };
        }
        pool[0, 3] = new Queue<GameObject>[tracksTunnel.Count];
        for (int i = 0; i < tracksTunnel.Count; i++)
        {
            pool[0, 3][i] = new Queue<GameObject> { };
        }

        pool[1, 0] = new Queue<GameObject>[tracksForward2.Count];
        for (int i = 0; i < tracksForward2.Count; i++)
        {
            pool[1, 0][i] = new Queue<GameObject> { };
        }
        pool[1, 1] = new Queue<GameObject>[tracksLeft2.Count];
        for (int i = 0; i < tracksLeft2.Count; i++)
        {
            pool[1, 1][i] = new Queue<GameObject> { };
        }
        pool[1, 2] = new Queue<GameObject>[tracksRight2.Count];
        for (int i = 0; i < tracksRight2.Count; i++)
        {
            pool[1, 2][i] = new Queue<GameObject> { };
        }
        pool[1, 3] = new Queue<GameObject>[tracksTunnel2.Count];
        for (int i = 0; i < tracksTunnel2.Count; i++)
        {
            pool[1, 3][i] = new Queue<GameObject> { };
        }

        pool[2, 0] = new Queue<GameObject>[tracksForward3.Count];
        for (int i = 0; i < tracksForward3.Count; i++)
        {
            pool[2, 0][i] = new Queue<GameObject> { };
        }
        pool[2, 1] = new Queue<GameObject>[tracksLeft3.Count];
        for (int i = 0; i < tracksLeft3.Count; i++)
        {
            pool[2, 1][i] = new Queue<GameObject> { };
        }
        pool[2, 2] = new Queue<GameObject>[tracksRight3.Count];
        for (int i = 0; i < tracksRight3.Count; i++)
        {
            pool[2, 2][i] = new Queue<GameObject> { };
        }
        pool[2, 3] = new Queue<GameObject>[tracksTunnel3.Count];
        for (int i = 0; i < tracksTunnel3.Count; i++)
        {
            pool[2, 3][i] = new Queue<GameObject> { };
        }

        if (Garbage != null)
            Destroy(Garbage);

        Garbage = new GameObject();
        Garbage.transform.parent = transform;
    }

    /// <summary>
    /// True on the three steps after the level rise, when the counter reads 3, 2 or 1.
    /// </summary>
    public bool IsSpeedUp()
    {
        return speedUpCounter > 0 && speedUpCounter < 4;
    }

    /// <summary>
    /// Advances the road by one segment and fills the new working segment. Order matters.
    /// SetScenario runs first so that SpawnTrack uses lists switched on the previous step. The
    /// oldest segment is parked before it is removed. currTrack must be the newest segment while
    /// SpawnTrack attaches the next one. Only after that do prevTrack and currTrack move to the
    /// fill position. Exactly one branch of the chain below runs per call.
    /// </summary>
    public void NextTrack()
    {
        SetScenario();

        // The oldest segment goes back to its pool queue while it is still in road.
        Destroy_Track(road[0]);

        road.RemoveAt(0);
        // SpawnTrack attaches at currTrack.end, so currTrack has to be the newest segment here.
        currTrackObj = road[road.Count - 1];
        currTrack = currTrackObj.GetComponent<Track>();
        SpawnTrack();

        // Example with numTracks 6 and numTracksExtra 3: road has 9 segments, the spawners fill
        // road[5] and check road[4], and road[6..8] stay unfilled for now.
        currTrackObj = road[numTracks - 2];
        prevTrack = currTrackObj.GetComponent<Track>();
        currTrackObj = road[numTracks - 1];
        currTrack = currTrackObj.GetComponent<Track>();

        if (isTutorial)
        {
            tutCounter++;
            // 7 shows the takedown hint. 30 turns the intro car into a free physics body on the
            // filled segment. 32 ends the tutorial for good, stores that in PlayerPrefs and
            // pauses. No traffic spawns while the tutorial runs.
            if (tutCounter == 7)
            {
                HUDButtons.instance.takedownTut.SetActive(true);
            }
            else if (tutCounter == 30)
            {
                tutCarObj.GetComponent<BotCar>().enabled = false;
                tutCarObj.rigidbody.isKinematic = false;
                tutCarObj.transform.parent = currTrack.dynamicObjects.transform;
            }
            else if (tutCounter == 32)
            {
                isTutorial = false;
                PlayerPrefs.SetInt("tutorial", 1);
                HUDButtons.instance.PauseButton();
            }
        }
        else if (Adrenaline.instance.counter > 0)
        {
            // Adrenaline steps replace normal spawning until its counter reaches 0.
            AdrenalineStep();
        }
        else if (!canSpawnDynamic)
        {
            // Acceleration is set to the same value the speed-up sequence ends with, and
            // SpecialsManager fills the segment.
            Movement.instance.acceleration = 0.01f;
            SpecialsManager.instance.SpawnTrack();
        }
        else if (specialCounter == 0)
        {
            // Last step of a special sequence; the counter then returns to 30.
            SpawnSpecial();
            specialCounter = 30;
        }
        else if (specialCounter < 4)
        {
            // Steps 3, 2 and 1 of the sequence. These branches come before the speed-up ones, so a
            // sequence that has started is never interrupted by a speed-up.
            SpawnSpecial();
            specialCounter--;
        }
        else if (Movement.instance.speedLevel < diffTimer.Length && speedUpCounter == 0 && Time.timeSinceLevelLoad >= diffTimer[Movement.instance.speedLevel])
        {
            // Trigger step. For example, at speedLevel 1 it fires once 160 seconds have passed and
            // no speed-up is running. The step spawns nothing; if slow motion is active, its timer
            // is set to 2.
            speedUpCounter = 6;
            if (PickUps.instance.IsSlowmoActive())
            {
                PickUps.instance.slowmoTimer = 2;
            }
        }
        else if (speedUpCounter > 0)
        {
            // Trace from 6: at 6 and 5 the counter only counts down. At 4, speedUpParticle[level]
            // plays, the level rises and acceleration becomes 1. At 3 and 2 it counts down again.
            // At 1, acceleration returns to 0.01, and 0 ends the sequence. With the trigger step
            // included, seven segments in a row get no normal traffic.
            if (speedUpCounter == 4)
            {
                speedUpParticle[Movement.instance.speedLevel].Play();
                Movement.instance.speedLevel++;
                Movement.instance.acceleration = 1;
                PickUps.instance.speedUpTimer = 7;
                PickUps.instance.speedSound.Play();
            }
            if (speedUpCounter == 1)
            {
                Movement.instance.acceleration = 0.01f;
            }
            speedUpCounter--;
        }
        else
        {
            // After diffTimer[2], on coin-layout segments, one time in 4 a moving blockade
            // replaces the whole car-and-blockade group.
            if (isCoins && Time.timeSinceLevelLoad > diffTimer[2] && Random.Range(0, 4) == 0)
            {
                SpawnMovingBlockade();
            }
            else
            {
                SpawnCar(true);

                // The oncoming lane gets a car, except after diffTimer[1], where one time in 3 a
                // barrier takes its place.
                if (Random.Range(0, 3) != 0 || Time.timeSinceLevelLoad < diffTimer[1])
                {
                    SpawnCarReversed();
                }
                else
                {
                    SpawnBlockadeReversed();
                }

                SpawnBlockade();

                if (Time.timeSinceLevelLoad > diffTimer[1])
                {
                    SpawnCar2();
                }
            }

            // These run on both branches and read isCoins before it flips below.
            SpawnPickUps();
            SpawnBlockadeOnRoad();

            isCoins = !isCoins;
            specialCounter--;
        }
    }

    /// <summary>
    /// Trace from counter 5: the first check drops it to 4. The four segments then get coins;
    /// coins; coins plus magnet; magnet, with the counter reading 4, 3, 2 and 1 at the checks.
    /// Normal spawning resumes after that. A start of 4 gives the same run.
    /// </summary>
    private void AdrenalineStep()
    {
        if (Adrenaline.instance.counter == 5)
        {
            Adrenaline.instance.counter--;
        }
        if (Adrenaline.instance.counter > 1)
        {
            SpawnCoinPacks();
        }
        if (Adrenaline.instance.counter < 3)
        {
            // Each of the last two steps resets the magnet timer to 3.5 and replays its particle.
            PickUps.instance.magnetTimer = 3.5f;
            PickUps.instance.magnetParticle.Play();
        }
        Adrenaline.instance.counter--;
    }

    /// <summary>
    /// Points the working lists at the current scenario's prefabs; any value other than 0, 1 or 2
    /// leaves them unchanged.
    /// </summary>
    private void SetScenario()
    {
        if (currScenario == 0)
        {
            Forward = tracksForward;
            Left = tracksLeft;
            Right = tracksRight;
            Tunnel = tracksTunnel;
        }
        else if (currScenario == 1)
        {
            Forward = tracksForward2;
            Left = tracksLeft2;
            Right = tracksRight2;
            Tunnel = tracksTunnel2;
        }
        else if (currScenario == 2)
        {
            Forward = tracksForward3;
            Left = tracksLeft3;
            Right = tracksRight3;
            Tunnel = tracksTunnel3;
        }
    }

    /// <summary>
    /// Cycles 0, 1, 2, 0. The lists follow only at the next SetScenario, so the segment that
    /// triggers the switch still comes from the old scenario.
    /// </summary>
    private void SwitchScenario()
    {
        currScenario = (currScenario + 1) % 3;
    }

    /// <summary>
    /// Places prefab go at pos and rot, reusing a parked copy with the same scenario, category and
    /// id when one exists. A fresh copy gets scenario and id stamped (and isTunnel for tunnel
    /// pieces) for Destroy_Track, and gets decorations. A reused copy keeps the decorations it
    /// already had. The result is left in currTrackObj; currTrack changes only on the fresh path.
    /// </summary>
    private void Instantiate_Track(GameObject go, Vector3 pos, Quaternion rot, int id, bool tunnel)
    {
        poolTrack = go.GetComponent<Track>();
        if (tunnel)
        {
            if (pool[currScenario, 3][id].Count > 0)
            {
                currTrackObj = pool[currScenario, 3][id].Dequeue();
                currTrackObj.transform.position = pos;
                currTrackObj.transform.rotation = rot;
                currTrackObj.SetActive(true);
            }
            else
            {
                currTrackObj = Instantiate(go, pos, rot) as GameObject;
                currTrackObj.GetComponent<Track>().scenario = currScenario;
                currTrackObj.GetComponent<Track>().id = id;
                currTrackObj.GetComponent<Track>().isTunnel = true;
                currTrack = currTrackObj.GetComponent<Track>();
                SpawnBackground();
            }
        }
        else
        {
            // The category is the prefab's Track.type. It must be 0, 1 or 2 and match the list go
            // came from, or id will not fit the queue array that InitPool sized for that list.
            if (pool[currScenario, poolTrack.type][id].Count > 0)
            {
                currTrackObj = pool[currScenario, poolTrack.type][id].Dequeue();
                currTrackObj.transform.position = pos;
                currTrackObj.transform.rotation = rot;
                currTrackObj.SetActive(true);
            }
            else
            {
                currTrackObj = Instantiate(go, pos, rot) as GameObject;
                currTrackObj.GetComponent<Track>().scenario = currScenario;
                currTrackObj.GetComponent<Track>().id = id;
                currTrack = currTrackObj.GetComponent<Track>();
                SpawnBackground();
            }
        }
        // Pooled copies come back from under Garbage; both paths leave the segment at the scene
        // root.
        currTrackObj.transform.parent = null;
    }

    /// <summary>
    /// Attaches one new segment at currTrack.end and appends it to road.
    /// </summary>
    void SpawnTrack()
    {
        if (isTunnel)
        {
            SpawnTunnel();
        }
        else
        {
            // Values 0, 3 and 4 mean forward, 1 means left and 2 means right, so 2 draws in 5 ask
            // for a turn.
            int direction = Random.Range(0, 5);
            int trackID = 0;

            // Turns only follow a straight segment. A turn that would push currTurn past ±1
            // becomes the opposite turn: at -1, a left becomes a right. Example: 0, then left
            // gives -1, and another left becomes a right, back to 0.
            if (currTrack.type != 0 || direction > 2)
                direction = 0;
            else if (direction == 1 && currTurn == -1)
                direction = 2;
            else if (direction == 2 && currTurn == 1)
                direction = 1;

            // Right after a tunnel the segment is forward and comes from the random pick, not the
            // last Forward entry.
            if (forceForward)
            {
                direction = 0;
                forceForward = false;
                forceEmpty = false;
            }

            if (direction == 0)
            {
                if (forceEmpty)
                {
                    trackID = Forward.Count - 1;
                    forceEmpty = false;
                }
                else
                {
                    // Draws an id from 0..Count-2, so the last entry is excluded. It must not be
                    // one of the last four, and must not be 0 or 1 when those are disabled; each
                    // outer test reruns the inner loops in full. The loops only end if such an id
                    // exists.
                    do
                    {
                        do
                        {
                            do
                            {
                                trackID = Random.Range(0, Forward.Count - 1);
                            } while (trackID == lastTrackID || trackID == lastTrackID2 || trackID == lastTrackID3 || trackID == lastTrackID4);
                        } while (!canSpawntunnel && trackID == 0);
                    } while (!canSwitchScenario && trackID == 1);
                    lastTrackID4 = lastTrackID3;
                    lastTrackID3 = lastTrackID2;
                    lastTrackID2 = lastTrackID;
                    lastTrackID = trackID;
                    forceEmpty = true;
                }

                Instantiate_Track(Forward[trackID], currTrack.end.position, currTrack.end.rotation, trackID, false);
                // Index 0 makes the following SpawnTrack calls go to SpawnTunnel; index 1 switches
                // scenario from the next NextTrack on.
                if (trackID == 0)
                {
                    tunnelCounter = 1;
                    isTunnel = true;
                }
                else if (trackID == 1)
                {
                    SwitchScenario();
                }
            }
            else
            {
                // Turn pieces come from Left or Right with no repeat check and leave forceEmpty
                // alone, so the alternation counts forward segments only.
                if (direction == 1)
                {
                    trackID = Random.Range(0, Left.Count);
                    Instantiate_Track(Left[trackID], currTrack.end.position, currTrack.end.rotation, trackID, false);
                    currTurn--;
                }
                else if (direction == 2)
                {
                    trackID = Random.Range(0, Right.Count);
                    Instantiate_Track(Right[trackID], currTrack.end.position, currTrack.end.rotation, trackID, false);
                    currTurn++;
                }
            }
            road.Add(currTrackObj);
        }
    }

    /// <summary>
    /// Each call adds one tunnel piece. tunnelCounter is 1 after Forward[0], so the first piece is
    /// drawn at random with the counter at 2, and the second is forced to Tunnel[0] at 3. Drawing
    /// Tunnel[0] clears isTunnel and forces the next segment forward, so a run has one or two
    /// tunnel pieces.
    /// </summary>
    private void SpawnTunnel()
    {        
        int id = Random.Range(0, Tunnel.Count);

        tunnelCounter++;
        if (tunnelCounter == 3)
        {
            id = 0;
        }

        if (id == 0)
        {
            isTunnel = false;
            forceForward = true;
        }

        Instantiate_Track(Tunnel[id], currTrack.end.position, currTrack.end.rotation, id, true);
        road.Add(currTrackObj);
    }

    /// <summary>
    /// Decorates currTrack at whichever side spawn points it has, parenting the props to
    /// currTrackObj so that they are pooled with the segment. Offsets are added in world axes to
    /// the spawn point's position. Far props go 100 to 250 units out on either side. Close props,
    /// skipped in scenario 2, land within -30..30 along x and ±2 along z.
    /// </summary>
    private void SpawnBackground()
    {
        Vector3 pos;
        int id;
        GameObject go;

        if (currTrack.spawnPointL != null)
        {
            pos = new Vector3(Random.Range(-250f, -100f), 0, Random.Range(-5f, 5f));
            id = Random.Range(0, backgroundFar.Count);
            go = Instantiate(backgroundFar[id], currTrack.spawnPointL.position + pos, currTrack.spawnPointL.rotation) as GameObject;
            go.transform.parent = currTrackObj.transform;
        }

        if (currTrack.spawnPointR != null)
        {
            pos = new Vector3(Random.Range(100f, 250f), 0, Random.Range(-5f, 5f));
            id = Random.Range(0, backgroundFar.Count);
            go = Instantiate(backgroundFar[id], currTrack.spawnPointR.position + pos, currTrack.spawnPointR.rotation) as GameObject;
            go.transform.parent = currTrackObj.transform;
        }

        if (currScenario == 2)
            return;        

        if (currTrack.spawnPointR != null)
        {
            pos = new Vector3(Random.Range(-10f, 30f), 0, Random.Range(-2f, 2f));
            id = Random.Range(0, backgroundClose.Count);
            go = Instantiate(backgroundClose[id], currTrack.spawnPointR.position + pos, currTrack.spawnPointR.rotation) as GameObject;
            go.transform.parent = currTrackObj.transform;
        }

        if (currTrack.spawnPointL != null)
        {
            pos = new Vector3(Random.Range(-30f, 10f), 0, Random.Range(-2f, 2f));
            id = Random.Range(0, backgroundClose.Count);
            go = Instantiate(backgroundClose[id], currTrack.spawnPointL.position + pos, currTrack.spawnPointL.rotation) as GameObject;
            go.transform.parent = currTrackObj.transform;
        }
    }

    /// <summary>
    /// Moves an existing object onto the filled segment at lateral offset x and distance z from the
    /// segment start. On a straight, z is a forward move. On a curve it becomes a rotation about
    /// the map point of z * 180 / (3.141 * r) degrees, where r is the map point's local x, giving
    /// an arc of length z. Example: z 40 and r 30 give about 76.4°. x is applied afterwards, in the
    /// turned frame.
    /// </summary>
    public void PutObjOnTrack(GameObject obj, float x, float z, bool setPoint = false)
    {
        obj.transform.parent = currTrack.dynamicObjects.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            obj.transform.Translate(Vector3.forward * z);
        }
        else
        {
            obj.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, z * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }
        obj.transform.Translate(Vector3.right * x);

        // SetPoint is sent by name; SendMessage requires a receiver by default.
        if (setPoint)
        {
            obj.SendMessage("SetPoint", currTrack.mapPoint.point);
        }
    }

    /// <summary>
    /// Spawns one forward car 33 to 38 units in, at carSlots[pos] with ±0.1 jitter. A quarter are
    /// big; small cars at index 0 and 1 are flagged as taxi and police. pos may be any carSlots
    /// index from 0 to 6, but only 0..3 are written to isCar, so slots 4..6 are never seen by the
    /// lane checks elsewhere.
    /// </summary>
    public void SpawnCar(int pos)
    {
        int id;
        GameObject go;

        if (Random.Range(0, 4) == 0)
        {
            id = Random.Range(0, Enemies.instance.carsBig.Count);
            go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
        }
        else
        {
            id = Random.Range(0, Enemies.instance.cars.Count);
            go = Instantiate(Enemies.instance.cars[id]) as GameObject;
            if (id == 0)
            {
                go.GetComponent<BotCar>().isTaxi = true;
            }
            else if (id == 1)
            {
                go.GetComponent<BotCar>().isPolice = true;
            }
        }

        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * Random.Range(33f, 38f));
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, Random.Range(33f, 38f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }
        go.transform.Translate(Vector3.right * (carSlots[pos] + Random.Range(-0.1f, 0.1f)));

        go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);

        if (pos < 4)
        {
            currTrack.isCar[pos] = true;
        }                       
    }       

    /// <summary>
    /// Picks a forward lane with no car yet; the loop needs at least one of isCar[0..3] to be
    /// false.
    /// </summary>
    private void SpawnCar(bool canSpawnWall)
    {
        int pos;

        do
        {
            pos = Random.Range(0, 4);
        } while (currTrack.isCar[pos]);

        // After diffTimer[3], on coin-layout segments, a pick of edge lane 0 or 3 is replaced half
        // the time by a short wall in that lane, and otherwise by SpawnTurningCars, which fills
        // both edge lanes.
        if (canSpawnWall && Time.timeSinceLevelLoad > diffTimer[3] && (pos == 0 || pos == 3) && isCoins)
        {
            if (Random.Range(0, 2) == 0)
            {
                SpawnRoadWallShort(pos);
            }
            else
            {
                SpawnTurningCars();
            }
        }
        else
        {
            int id;
            GameObject go;

            if (Random.Range(0, 4) == 0)
            {
                id = Random.Range(0, Enemies.instance.carsBig.Count);
                go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
            }
            else
            {
                id = Random.Range(0, Enemies.instance.cars.Count);
                go = Instantiate(Enemies.instance.cars[id]) as GameObject;
                if (id == 0)
                {
                    go.GetComponent<BotCar>().isTaxi = true;
                }
                else if (id == 1)
                {
                    go.GetComponent<BotCar>().isPolice = true;
                }
            }

            go.transform.parent = currTrack.dynamicObjects.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                go.transform.Translate(Vector3.forward * Random.Range(33f, 38f));
            }
            else
            {
                go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, Random.Range(33f, 38f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }
            go.transform.Translate(Vector3.right * (carSlots[pos] + Random.Range(-0.1f, 0.1f)));
            go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);

            // Claimed before the neighbour checks below, so the car's own lane counts as taken.
            currTrack.isCar[pos] = true;

            // Between diffTimer[0] and diffTimer[1], on coin-layout segments, 2 in 3 of these cars
            // may change lane, but only toward a neighbour that is empty at this moment. When both
            // neighbours are free, one side is dropped at random, so at most one direction
            // remains.
            if (Time.timeSinceLevelLoad > diffTimer[0] && Time.timeSinceLevelLoad < diffTimer[1] && isCoins && Random.Range(0, 3) != 0)
            {
                if (pos > 0 && !currTrack.isCar[pos - 1])
                {
                    go.GetComponent<BotCar>().canGoLeft = true;
                }
                if (pos < 3 && !currTrack.isCar[pos + 1])
                {
                    go.GetComponent<BotCar>().canGoRight = true;
                }

                if (go.GetComponent<BotCar>().canGoLeft && go.GetComponent<BotCar>().canGoRight)
                {
                    if (Random.Range(0, 2) == 0)
                        go.GetComponent<BotCar>().canGoLeft = false;
                    else
                        go.GetComponent<BotCar>().canGoRight = false;
                }
            }
        }
    }

    /// <summary>
    /// Fills both edge lanes in one step: a car at carSlots[0] that is allowed to move right 3
    /// times in 4, and a car at carSlots[3] that is allowed to move left 3 times in 4. Each gets
    /// the usual big, taxi or police roll.
    /// </summary>
    public void SpawnTurningCars()
    {
        int id;
        GameObject go;

        if (Random.Range(0, 4) == 0)
        {
            id = Random.Range(0, Enemies.instance.carsBig.Count);
            go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
        }
        else
        {
            id = Random.Range(0, Enemies.instance.cars.Count);
            go = Instantiate(Enemies.instance.cars[id]) as GameObject;
            if (id == 0)
            {
                go.GetComponent<BotCar>().isTaxi = true;
            }
            else if (id == 1)
            {
                go.GetComponent<BotCar>().isPolice = true;
            }
        }

        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * Random.Range(33f, 38f));
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, Random.Range(33f, 38f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }
        
        go.transform.Translate(Vector3.right * (carSlots[0] + Random.Range(-0.1f, 0.1f)));
        go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);

        currTrack.isCar[0] = true;

        if (Random.Range(0, 4) != 0)
        {
            go.GetComponent<BotCar>().canGoRight = true;
        }

        if (Random.Range(0, 4) == 0)
        {
            id = Random.Range(0, Enemies.instance.carsBig.Count);
            go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
        }
        else
        {
            id = Random.Range(0, Enemies.instance.cars.Count);
            go = Instantiate(Enemies.instance.cars[id]) as GameObject;
            if (id == 0)
            {
                go.GetComponent<BotCar>().isTaxi = true;
            }
            else if (id == 1)
            {
                go.GetComponent<BotCar>().isPolice = true;
            }
        }

        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * Random.Range(33f, 38f));
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, Random.Range(33f, 38f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * (carSlots[3] + Random.Range(-0.1f, 0.1f)));
        go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);

        currTrack.isCar[3] = true;

        if (Random.Range(0, 4) != 0)
        {
            go.GetComponent<BotCar>().canGoLeft = true;
        }
    }

    /// <summary>
    /// Places a long wall 40 units in, on the half of the road away from the taken edge lane. With
    /// lane 0 taken it goes to x 7 and claims lanes 2 and 3; with lane 3 taken it goes to x 3 and
    /// claims 0 and 1. SpawnCar2 calls it only when exactly one edge lane is taken.
    /// </summary>
    private void SpawnRoadWallLong()
    {
        int id = Random.Range(0, Enemies.instance.roadWallsLong.Count);
        GameObject go = Instantiate(Enemies.instance.roadWallsLong[id]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * 40);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 40 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        if (currTrack.isCar[0])
        {
            go.transform.Translate(Vector3.right * roadWallSlots[1]);
            currTrack.isCar[2] = true;
            currTrack.isCar[3] = true;
        }
        else if (currTrack.isCar[3])
        {
            go.transform.Translate(Vector3.right * roadWallSlots[0]);
            currTrack.isCar[0] = true;
            currTrack.isCar[1] = true;
        }
    }

    /// <summary>
    /// Places a blockade 40 units in, starting at x 3 or x 7 with even odds. It is set to move
    /// toward the other side, with its body turned 90° that way. Lanes 1 and 2 are claimed in both
    /// cases.
    /// </summary>
    private void SpawnMovingBlockade()
    {
        int id = Random.Range(0, Enemies.instance.movingBlockades.Count);
        GameObject go = Instantiate(Enemies.instance.movingBlockades[id]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * 40);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 40 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        if (Random.Range(0, 2) == 0)
        {
            go.transform.Translate(Vector3.right * roadWallSlots[0]);
            go.GetComponent<MovingBlockade>().canGoRight = true;
            go.GetComponent<MovingBlockade>().body.Rotate(Vector3.up * 90);
        }
        else
        {
            go.transform.Translate(Vector3.right * roadWallSlots[1]);
            go.GetComponent<MovingBlockade>().canGoLeft = true;
            go.GetComponent<MovingBlockade>().body.Rotate(Vector3.up * -90);
        }

        currTrack.isCar[1] = true;
        currTrack.isCar[2] = true;
    }

    /// <summary>
    /// Variant for other callers: a long wall 40 units in at any lateral x, claiming no lanes.
    /// </summary>
    public void SpawnRoadWallLong(float x)
    {
        int id = Random.Range(0, Enemies.instance.roadWallsLong.Count);
        GameObject go = Instantiate(Enemies.instance.roadWallsLong[id]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * 40);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 40 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * x);
    }

    /// <summary>
    /// Short wall 40 units in at carSlots[pos], without jitter; it claims the lane when pos is
    /// 0..3.
    /// </summary>
    public void SpawnRoadWallShort(int pos)
    {
        int id = Random.Range(0, Enemies.instance.roadWallsShort.Count);
        GameObject go = Instantiate(Enemies.instance.roadWallsShort[id]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * 40);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 40 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * carSlots[pos]);

        if (pos < 4)
        {
            currTrack.isCar[pos] = true;
        }
    }

    /// <summary>
    /// Lays 30 coins over the segment in ten rows 5 units apart. Each row has one coin weaving
    /// along coinPackPos, plus two coins 2.5 units further on at fixed x 8 and x -4. Example, row
    /// 3: a coin at distance 15 on x 6, and coins at 17.5 on x 8 and x -4.
    /// </summary>
    private void SpawnCoinPacks()
    {
        GameObject coin;
        
        for (int i = 0; i < 10; i++)
        {
            coin = Instantiate(PickUps.instance.coin) as GameObject;
            coin.transform.parent = currTrack.dynamicObjects.transform;
            coin.transform.localPosition = Vector3.zero;
            coin.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                coin.transform.Translate(Vector3.forward * i * 5);
            }
            else
            {
                coin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, i * 5 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }

            coin.transform.Translate(Vector3.right * coinPackPos[i]);

            coin = Instantiate(PickUps.instance.coin) as GameObject;
            coin.transform.parent = currTrack.dynamicObjects.transform;
            coin.transform.localPosition = Vector3.zero;
            coin.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                coin.transform.Translate(Vector3.forward * (i * 5 + 2.5f));
            }
            else
            {
                coin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 5 + 2.5f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }

            coin.transform.Translate(Vector3.right * 8f);

            coin = Instantiate(PickUps.instance.coin) as GameObject;
            coin.transform.parent = currTrack.dynamicObjects.transform;
            coin.transform.localPosition = Vector3.zero;
            coin.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                coin.transform.Translate(Vector3.forward * (i * 5 + 2.5f));
            }
            else
            {
                coin.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 5 + 2.5f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }

            coin.transform.Translate(Vector3.right * -4f);
        }
    }

    /// <summary>
    /// Second forward hazard, on coin-layout segments only. After diffTimer[3], with exactly one
    /// edge lane taken, a long wall covers the other half of the road. Otherwise a second car is
    /// added only while an edge lane is free, which guarantees that SpawnCar's lane search has a
    /// lane to find.
    /// </summary>
    private void SpawnCar2()
    {
        if (!isCoins)
            return;
        if (Time.timeSinceLevelLoad > diffTimer[3] && (currTrack.isCar[0] && !currTrack.isCar[3] || currTrack.isCar[3] && !currTrack.isCar[0]))
        {
            SpawnRoadWallLong();
        }
        else
        {
            if (!currTrack.isCar[0] || !currTrack.isCar[3])
                SpawnCar(false);
        }
    }

    /// <summary>
    /// Oncoming car at the segment end in oncoming lane pos (0 at x -4, 1 at x -2); pos must be 0
    /// or 1. canBig false rules out big cars. The up-to-0.15 jitter is positive in lane 1 and
    /// negative in lane 0, so the two lanes only ever drift apart.
    /// </summary>
    public void SpawnCarReversed(int pos, bool canBig = true)
    {
        int id;
        GameObject go;

        if (canBig && Random.Range(0, 3) == 0)
        {
            id = Random.Range(0, Enemies.instance.carsBig.Count);
            go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
        }
        else
        {
            id = Random.Range(0, Enemies.instance.cars.Count);
            go = Instantiate(Enemies.instance.cars[id]) as GameObject;
            if (id == 0)
            {
                go.GetComponent<BotCar>().isTaxi = true;
            }
            else if (id == 1)
            {
                go.GetComponent<BotCar>().isPolice = true;
            }
        }

        go.transform.parent = currTrack.dynamicObjects.transform;
        go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
        go.transform.position = currTrack.end.position;
        go.transform.rotation = currTrack.end.rotation;
        if (pos == 1)
        {
            go.transform.Translate(Vector3.right * (carSlotsReversed[pos] + Random.Range(0, 0.15f)));
        }
        else
        {
            go.transform.Translate(Vector3.right * (carSlotsReversed[pos] + Random.Range(-0.15f, 0)));
        }
        // The car model child is turned to face back, while the root keeps the end's rotation; the
        // negated speed then moves the car back along the segment.
        go.GetComponent<BotCar>().car.transform.Rotate(Vector3.up, 180, Space.Self);
        go.GetComponent<BotCar>().speed *= -1;
        go.GetComponent<BotCar>().isReversed = true;

        currTrack.isCarReversed[pos] = true;
    }

    /// <summary>
    /// Same placement in a random oncoming lane, always with the big-car roll. After diffTimer[0],
    /// one time in 3 the car may change lane toward the other oncoming lane: lane 0 to the right,
    /// lane 1 to the left.
    /// </summary>
    private void SpawnCarReversed()
    {
        int pos, id;
        GameObject go;

        if (Random.Range(0, 3) == 0)
        {
            id = Random.Range(0, Enemies.instance.carsBig.Count);
            go = Instantiate(Enemies.instance.carsBig[id]) as GameObject;
        }
        else
        {
            id = Random.Range(0, Enemies.instance.cars.Count);
            go = Instantiate(Enemies.instance.cars[id]) as GameObject;
            if (id == 0)
            {
                go.GetComponent<BotCar>().isTaxi = true;
            }
            else if (id == 1)
            {
                go.GetComponent<BotCar>().isPolice = true;
            }
        }

        go.transform.parent = currTrack.dynamicObjects.transform;

        pos = Random.Range(0, 2);
        go.GetComponent<BotCar>().SetPoint(currTrack.mapPoint.point);
        go.transform.position = currTrack.end.position;
        go.transform.rotation = currTrack.end.rotation;
        if (pos == 1)
        {
            go.transform.Translate(Vector3.right * (carSlotsReversed[pos] + Random.Range(0, 0.15f)));
        }
        else
        {
            go.transform.Translate(Vector3.right * (carSlotsReversed[pos] + Random.Range(-0.15f, 0)));
        }
        go.GetComponent<BotCar>().car.transform.Rotate(Vector3.up, 180, Space.Self);
        go.GetComponent<BotCar>().speed *= -1;
        go.GetComponent<BotCar>().isReversed = true;

        currTrack.isCarReversed[pos] = true;

        if (Time.timeSinceLevelLoad > diffTimer[0] && pos == 0 && Random.Range(0, 3) == 0)
        {
            go.GetComponent<BotCar>().canGoRight = true;
        }
        else if (Time.timeSinceLevelLoad > diffTimer[0] && pos == 1 && Random.Range(0, 3) == 0)
        {
            go.GetComponent<BotCar>().canGoLeft = true;
        }
    }

    /// <summary>
    /// Barrier in a random oncoming lane, placed 1 to 19 units back from the segment end; it marks
    /// that oncoming lane.
    /// </summary>
    private void SpawnBlockadeReversed()
    {
        int id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
        GameObject go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;

        int pos = Random.Range(0, 2);
        go.transform.position = currTrack.end.position;
        go.transform.rotation = currTrack.end.rotation;
        go.transform.Translate(Vector3.right * carSlotsReversed[pos]);
        if (currTrack.type == 0)
        {
            // A negative forward move from the end runs back into the segment.
            go.transform.Translate(Vector3.forward * -Random.Range(1f, 19f));
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, -Random.Range(1f, 19f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        currTrack.isCarReversed[pos] = true;
    }

    /// <summary>
    /// Places a blockade prefab at the segment's origin, so its layout comes from the prefab
    /// itself. A long one appears only on a straight, 2 times in 3, and never right after a long
    /// one. A short one appears only when the previous segment had neither. Otherwise nothing is
    /// placed. Needs prevTrack, which NextTrack sets first.
    /// </summary>
    private void SpawnBlockade()
    {
        GameObject go;
        int id;

        if (currTrack.type == 0 && Random.Range(0, 3) != 0 && !prevTrack.isBlockadeLong)
        {
            id = Random.Range(0, Enemies.instance.blockadesLong.Count);
            go = Instantiate(Enemies.instance.blockadesLong[id]) as GameObject;
            currTrack.isBlockadeLong = true;
        }
        else if (!prevTrack.isBlockadeLong && !prevTrack.isBlockadeShort)
        {
            id = Random.Range(0, Enemies.instance.blockadesShort.Count);
            go = Instantiate(Enemies.instance.blockadesShort[id]) as GameObject;
            currTrack.isBlockadeShort = true;
        }
        else
        {
            return;
        }

        go.transform.parent = currTrack.dynamicObjects.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Places the first long blockade at x and z. With fromEnd, the distance is measured from the
    /// segment end (on a straight, negative z runs back into it); otherwise it is measured from the
    /// start. Curves use the arc conversion from PutObjOnTrack.
    /// </summary>
    public void SpawnBlockade(float x, float z, bool fromEnd = false)
    {
        GameObject go = Instantiate(Enemies.instance.blockadesLong[0]) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        if (fromEnd)
        {
            go.transform.position = currTrack.end.position;
            go.transform.rotation = currTrack.end.rotation;
        }
        else
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * z);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, z * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * x);
    }

    /// <summary>
    /// One step of a four-step special sequence, called with specialCounter at 3, 2, 1 and 0.
    /// specialRand, drawn at 3, selects the pattern for all four steps. At 2, both oncoming lanes
    /// also get a small car.
    /// </summary>
    private void SpawnSpecial()
    {
        if (specialCounter == 3)
        {
            specialRand = Random.Range(0, 5);
        }

        if (specialCounter == 2)
        {
            SpawnCarReversed(0, false);
            SpawnCarReversed(1, false);
        }

        GameObject go;
        int id;
        // Patterns 0 and 1 put two oil slicks 25 units in and 3.5 apart (4500 is 25 * 180, the
        // curved form of that distance). They switch sides with the counter's parity: pattern 0
        // uses x 0.5 and 4 on odd counters and x 4.5 and 8 on even ones; pattern 1 does the
        // reverse.
        if (specialRand == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                go = Instantiate(PickUps.instance.oil) as GameObject;
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * 25);
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 4500 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }

                if (specialCounter % 2 == 1)
                {
                    go.transform.Translate(Vector3.right * (i * 3.5f + 0.5f));
                }
                else
                {
                    go.transform.Translate(Vector3.right * (i * 3.5f + 4.5f));
                }
            }
        }
        else if (specialRand == 1)
        {
            for (int i = 0; i < 2; i++)
            {
                go = Instantiate(PickUps.instance.oil) as GameObject;
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * 25);
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 4500 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }

                if (specialCounter % 2 == 1)
                {
                    go.transform.Translate(Vector3.right * (i * 3.5f + 4.5f));
                }
                else
                {
                    go.transform.Translate(Vector3.right * (i * 3.5f + 0.5f));
                }
            }
        }
        else if (specialRand == 2)
        {
            // Barrier rows 35 units in (6300 is 35 * 180). Counters 1 and 3 get three barriers at
            // x 0, 4 and 8; counters 2 and 0 get two at x 2 and 6, so the gaps move on every step.
            if (specialCounter == 1 || specialCounter == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                    go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
                    go.transform.parent = currTrack.dynamicObjects.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    if (currTrack.type == 0)
                    {
                        go.transform.Translate(Vector3.forward * 35);
                    }
                    else
                    {
                        go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                    }

                    go.transform.Translate(Vector3.right * i * 4f);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                    go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
                    go.transform.parent = currTrack.dynamicObjects.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    if (currTrack.type == 0)
                    {
                        go.transform.Translate(Vector3.forward * 35);
                    }
                    else
                    {
                        go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                    }

                    go.transform.Translate(Vector3.right * (i * 4 + 2));
                }
            }
        }
        else if (specialRand == 3)
        {
            // Same rows, with the three-barrier steps at counters 3 and 0 instead.
            if (specialCounter == 0 || specialCounter == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                    go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
                    go.transform.parent = currTrack.dynamicObjects.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    if (currTrack.type == 0)
                    {
                        go.transform.Translate(Vector3.forward * 35);
                    }
                    else
                    {
                        go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                    }

                    go.transform.Translate(Vector3.right * i * 4f);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                    go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
                    go.transform.parent = currTrack.dynamicObjects.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    if (currTrack.type == 0)
                    {
                        go.transform.Translate(Vector3.forward * 35);
                    }
                    else
                    {
                        go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                    }

                    go.transform.Translate(Vector3.right * (i * 4 + 2));
                }
            }
        }
        else if (specialRand == 4)
        {
            // Pattern 4: with counter c, one oil slick at x 2c + 1, plus 3 - c barriers starting
            // at x 8 and stepping inward by 2. c 3: oil at 7, no barrier. c 2: oil at 5, barrier
            // at 8. c 1: oil at 3, barriers at 8 and 6. c 0: oil at 1, barriers at 8, 6 and 4.
            go = Instantiate(PickUps.instance.oil) as GameObject;
            go.transform.parent = currTrack.dynamicObjects.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                go.transform.Translate(Vector3.forward * 35);
            }
            else
            {
                go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }

            go.transform.Translate(Vector3.right * (specialCounter * 2 + 1));

            for (int i = 0; i < 3 - specialCounter; i++)
            {
                id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * 35);
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 6300 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }

                go.transform.Translate(Vector3.right * (i * -2 + 8));
            }
        }
    }

    private void SpawnBlockadeOnRoad()
    {
        GameObject go;
        int id;

        // After diffTimer[1], a short blockade 7 to 15 units in, in oncoming lane -2 when
        // isCarReversed[0] is set and in lane -4 otherwise.
        if (Time.timeSinceLevelLoad > diffTimer[1])
        {
            id = Random.Range(0, Enemies.instance.blockadesShort.Count);
            go = Instantiate(Enemies.instance.blockadesShort[id]) as GameObject;
            go.transform.parent = currTrack.dynamicObjects.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            if (currTrack.type == 0)
            {
                go.transform.Translate(Vector3.forward * Random.Range(7f, 15f));
            }
            else
            {
                go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, Random.Range(7f, 15f) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }
            if (currTrack.isCarReversed[0])
            {
                go.transform.Translate(Vector3.right * carSlotsReversed[1]);
            }
            else
            {
                go.transform.Translate(Vector3.right * carSlotsReversed[0]);
            }
        }

        // On non-coin segments, one blockade goes 42 units into a free forward lane; after
        // diffTimer[1] it is an automatic barrier one time in 6. It is recorded in
        // isBlockadeOnRoad rather than isCar, and the lane loop needs a free entry in isCar[0..3].
        if (!isCoins)
        {
            if (Random.Range(0, 6) == 0 && Time.timeSinceLevelLoad > diffTimer[1])
            {
                id = Random.Range(0, Enemies.instance.automaticBarriers.Count);
                go = Instantiate(Enemies.instance.automaticBarriers[id]) as GameObject;
            }
            else
            {
                id = Random.Range(0, Enemies.instance.blockadesShort.Count);
                go = Instantiate(Enemies.instance.blockadesShort[id]) as GameObject;
            }
            go.transform.parent = currTrack.dynamicObjects.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            do
            {
                id = Random.Range(0, 4);
            } while (currTrack.isCar[id]);

            if (currTrack.type == 0)
            {
                go.transform.Translate(Vector3.forward * 42);
            }
            else
            {
                go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 42 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
            }

            go.transform.Translate(Vector3.right * carSlots[id]);
            currTrack.isBlockadeOnRoad[id] = true;
        }
    }

    /// <summary>
    /// Oil slick placed by the same rules as SpawnBlockade(x, z, fromEnd).
    /// </summary>
    public void SpawnOil(float x, float z, bool fromEnd = false)
    {
        GameObject go = Instantiate(PickUps.instance.oil) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        if (fromEnd)
        {
            go.transform.position = currTrack.end.position;
            go.transform.rotation = currTrack.end.rotation;
        }
        else
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * z);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, z * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * x);
    }

    /// <summary>
    /// Gem placed by the same rules as SpawnBlockade(x, z, fromEnd).
    /// </summary>
    public void SpawnGem(float x, float z, bool fromEnd = false)
    {
        GameObject go = Instantiate(PickUps.instance.gem) as GameObject;
        go.transform.parent = currTrack.dynamicObjects.transform;
        if (fromEnd)
        {
            go.transform.position = currTrack.end.position;
            go.transform.rotation = currTrack.end.rotation;
        }
        else
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }

        if (currTrack.type == 0)
        {
            go.transform.Translate(Vector3.forward * z);
        }
        else
        {
            go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, z * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
        }

        go.transform.Translate(Vector3.right * x);
    }

    private void SpawnPickUps()
    {
        GameObject go;
        int id;

        // On non-coin segments after diffTimer[0], a lane at x 3, 5 or 7 gets oil 24 units in or a
        // power-up 25 units in. oilCounter starts at 0, so the first eligible step gives a
        // power-up and sets the counter to 6. The next six non-coin steps may give oil (2 in 3, or
        // always after diffTimer[2]), and then the cycle repeats.
        if (!isCoins)
        {
            id = Random.Range(0, 3);

            if (Time.timeSinceLevelLoad > diffTimer[0] && oilCounter != 0)
            {
                oilCounter--;

                if (Time.timeSinceLevelLoad > diffTimer[2] || Random.Range(0, 3) != 0)
                {
                    go = Instantiate(PickUps.instance.oil) as GameObject;
                    go.transform.parent = currTrack.dynamicObjects.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    if (currTrack.type == 0)
                    {
                        go.transform.Translate(Vector3.forward * 24);
                    }
                    else
                    {
                        go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 24 * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
                    }

                    go.transform.Translate(Vector3.right * pickupSlots[id]);
                }
            }
            else if (Time.timeSinceLevelLoad > diffTimer[0])
            {
                oilCounter = 6;

                // A power-up is a revive one time in 16 when pickupFactor is above 0; otherwise it
                // is nitro or magnet with even odds.
                if (pickupFactor > 0 && Random.Range(0, 16) == 0)
                {
                    go = Instantiate(PickUps.instance.revive) as GameObject;
                }
                else
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        go = Instantiate(PickUps.instance.nitro) as GameObject;
                    }
                    else
                    {
                        go = Instantiate(PickUps.instance.magnet) as GameObject;
                    }
                }
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * 25);
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, 4500 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }

                go.transform.Translate(Vector3.right * pickupSlots[id]);
            }
        }
        else if (Random.Range(0, 4) != 0)
        {
            // On coin-layout segments, 3 times in 4, a line of seven coins runs from 18 to 45
            // units in (i * 4.5 for i from 4 to 10) along lane 1 or 2.
            int row = 0;
            int dir = 0;

            // Starts from a random middle lane. If that lane has no car, the other middle lane is
            // used instead, so a car in either middle lane is found.
            id = Random.Range(1, 3);
            if (id == 1 && !currTrack.isCar[id])
            {
                id++;
            }
            else if (id == 2 && !currTrack.isCar[id])
            {
                id--;
            }

            // When the lane has a car, row 1 or row 2 makes the line step a full lane (2 units)
            // left or right toward a free neighbour, arriving at i 9 (40.5 units), beyond where
            // cars spawn (33 to 38). If both neighbours are free the side is random; if neither
            // is, row stays 0 and the line runs straight through the lane.
            if (currTrack.isCar[id])
            {
                if (!currTrack.isCar[id - 1] && !currTrack.isCar[id + 1])
                {
                    row = Random.Range(1, 3);
                }
                else if (!currTrack.isCar[id - 1])
                {
                    row = 1;
                }
                else if (!currTrack.isCar[id + 1])
                {
                    row = 2;
                }
            }
            else
            {
                // When the lane has no car, 2 times in 3 the line is straight (dir 10 only marks
                // that case). Otherwise dir ±1 bends it toward a free neighbour by dir times 1,
                // 1.55, 1.55, 1, 0.45, 0.45 and 1 for i 4 to 10; with neither neighbour free, dir
                // stays 0 and the line is straight.
                if (Random.Range(0, 3) != 0)
                {
                    dir = 10;
                }
                else if (id == 1 && !currTrack.isCar[id - 1])
                {
                    dir = -1;
                }
                else if (id == 1 && !currTrack.isCar[id + 1])
                {
                    dir = 1;
                }
                else if (id == 2 && !currTrack.isCar[id + 1])
                {
                    dir = 1;
                }
                else if (id == 2 && !currTrack.isCar[id - 1])
                {
                    dir = -1;
                }
            }

            for (int i = 4; i < 11; i++)
            {
                go = Instantiate(PickUps.instance.coin) as GameObject;
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * i * 4.5f);
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, i * 4.5f * 180 / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }
                // Every coin starts in lane id; the shifts below are added on top of that.
                go.transform.Translate(Vector3.right * carSlots[id]);

                if (dir == 0)
                {
                    if (row == 1)
                    {
                        if (i == 6)
                        {
                            go.transform.Translate(Vector3.right * -0.35f);
                        }
                        else if (i == 7)
                        {
                            go.transform.Translate(Vector3.right * -1f);
                        }
                        else if (i == 8)
                        {
                            go.transform.Translate(Vector3.right * -1.65f);
                        }
                        else if (i == 9 || i == 10)
                        {
                            go.transform.Translate(Vector3.right * -2);
                        }
                    }
                    else if (row == 2)
                    {
                        if (i == 6)
                        {
                            go.transform.Translate(Vector3.right * 0.35f);
                        }
                        else if (i == 7)
                        {
                            go.transform.Translate(Vector3.right * 1f);
                        }
                        else if (i == 8)
                        {
                            go.transform.Translate(Vector3.right * 1.65f);
                        }
                        else if (i == 9 || i == 10)
                        {
                            go.transform.Translate(Vector3.right * 2);
                        }
                    }
                }
                else if (dir != 10)
                {
                    if (i == 4 || i == 7 || i == 10)
                    {
                        go.transform.Translate(Vector3.right * dir * 1);
                    }
                    else if (i == 5 || i == 6)
                    {
                        go.transform.Translate(Vector3.right * dir * 1.55f);
                    }
                    else if (i == 8 || i == 9)
                    {
                        go.transform.Translate(Vector3.right * dir * 0.45f);
                    }
                }
            }

            // Marks the lane, and for a bent line also the neighbour it leans toward.
            currTrack.isCoin[id] = true;
            if (dir != 0 && dir != 10)
            {
                currTrack.isCoin[id + dir] = true;
            }
        }

        // After diffTimer[0], every filled segment also gets four items at 10, 22, 34 and 46 units
        // in the oncoming lanes, changing lane after the second. The line goes from -4 to -2 when
        // isCarReversed[0] is set, and from -2 to -4 otherwise.
        if (Time.timeSinceLevelLoad > diffTimer[0])
        {
            for (int i = 1; i < 5; i++)
            {
                // The second item is a gem one time in 6. Failing that, on the non-coin step that
                // has just set oilCounter to 6, it is nitro 1 time in 2 and magnet 1 in 2 of the
                // remainder. Every other item is a coin.
                if (i == 2 && Random.Range(0, 6) == 0)
                {
                    go = Instantiate(PickUps.instance.gem) as GameObject;
                }
                else if (i == 2 && oilCounter == 6 && Random.Range(0, 2) == 0 && !isCoins)
                {
                    go = Instantiate(PickUps.instance.nitro) as GameObject;
                }
                else if (i == 2 && oilCounter == 6 && Random.Range(0, 2) == 0 && !isCoins)
                {
                    go = Instantiate(PickUps.instance.magnet) as GameObject;
                }
                else
                {
                    go = Instantiate(PickUps.instance.coin) as GameObject;
                }
                go.transform.parent = currTrack.dynamicObjects.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                if (currTrack.type == 0)
                {
                    go.transform.Translate(Vector3.forward * (i * 12 - 2));
                }
                else
                {
                    go.transform.RotateAround(currTrack.mapPoint.point.position, Vector3.up, (i * 12 - 2) * 180f / (3.141f * currTrack.mapPoint.point.localPosition.x));
                }

                if (currTrack.isCarReversed[0])
                {
                    go.transform.Translate(Vector3.right * carSlotsReversed[0]);
                    if (i > 2)
                    {
                        go.transform.Translate(Vector3.right * 2);
                    }
                }
                else
                {
                    go.transform.Translate(Vector3.right * carSlotsReversed[1]);
                    if (i > 2)
                    {
                        go.transform.Translate(Vector3.right * -2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears dynamic objects on every active segment and stops any adrenaline run.
    /// </summary>
    public void ResetAllDynamic()
    {
        for (int i = 0; i < road.Count; i++)
        {
            road[i].GetComponent<Track>().ResetDynamicObjects();
        }
        Adrenaline.instance.counter = 0;
    }

    /// <summary>
    /// Puts the player at the end of road[1] in lane 0 (x 2), then moves back along the segment by
    /// 2 * (speed - minSpeed) + 2. Faster starts therefore leave more run-up: 2 units at minSpeed,
    /// 12 at minSpeed + 5. On a curve the move back uses the arc conversion from PutObjOnTrack.
    /// </summary>
    public void SetStartPosition()
    {
        Track track = road[1].GetComponent<Track>();
        PlayerInit.instance.transform.position = track.end.position;
        PlayerInit.instance.transform.rotation = track.end.rotation;
        PlayerInit.instance.transform.Translate(Vector3.right * 2);
        float val = 2 * (Movement.instance.speed - Movement.instance.minSpeed) + 2;
        if (track.type == 0)
        {
            PlayerInit.instance.transform.Translate(Vector3.forward * -val);
        }
        else
        {
            PlayerInit.instance.transform.RotateAround(track.mapPoint.point.position, Vector3.up, -val * 180f / (3.141f * track.mapPoint.point.localPosition.x));
        }
        Movement.instance.SetPoint(track.mapPoint.point);
    }

    /// <summary>
    /// Sets the flash fully opaque, then clears road[0] to road[numTracks - 1]. NextTrack fills
    /// only road[numTracks - 1], and each later step shifts that segment lower, so this range
    /// covers every segment it has filled and leaves the unfilled extras alone.
    /// </summary>
    public void AdrenalineInit()
    {
        Adrenaline.instance.flashSprite.alpha = 1;
        for (int i = 0; i < numTracks; i++)
        {
            road[i].GetComponent<Track>().ResetDynamicObjects();
        }
    }

    /// <summary>
    /// Parks a segment for reuse. It resets the segment's dynamic objects, queues it under the
    /// scenario, type and id stamped when it was created (category 3 when isTunnel is set), moves
    /// it under Garbage and deactivates it.
    /// </summary>
    private void Destroy_Track(GameObject go)
    {
        poolTrack = go.GetComponent<Track>();
        poolTrack.ResetDynamicObjects();
        if (poolTrack.isTunnel)
        {
            pool[poolTrack.scenario, 3][poolTrack.id].Enqueue(go);
        }
        else
        {
            pool[poolTrack.scenario, poolTrack.type][poolTrack.id].Enqueue(go);
        }
        go.transform.parent = Garbage.transform;
        go.SetActive(false);
    }

    /// <summary>
    /// Skips the first difficulty stage. With the starting values, every threshold moves down by
    /// 55, so {55, 160, 230, 310} becomes {0, 105, 175, 255}, and SpecialsManager's timer drops by
    /// the same amount. A speedUpCounter of 5 raises the level on the second following NextTrack,
    /// after one plain countdown step. A second call finds diffTimer[0] at 0 and shifts nothing.
    /// </summary>
    public void Headstart()
    {
        SpecialsManager.instance.timerToEvent -= diffTimer[0];
        AdrenalineInit();
        float offset = diffTimer[0];
        for (int i = 0; i < diffTimer.Length; i++)
        {
            diffTimer[i] -= offset;
        }
        speedUpCounter = 5;
        headstartParticle.Play();
    }

    /// <summary>
    /// Maps a lateral offset back to its carSlots index by exact float match. An offset not in
    /// carSlots returns 0, the same result as x 2. Examples: 6 gives 2, 0 gives 6, and 5 gives 0.
    /// </summary>
    public int GetIndexSlot(float pos)
    {
        int index = 0;
        for (int i = 0; i < carSlots.Length; i++)
        {
            if (carSlots[i] == pos)
            {
                index = i;
                break;
            }
        }
        return index;
    }
}
