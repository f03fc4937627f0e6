/*
 * Runs a timed helicopter event that follows the player. Once the idle timer passes
 * SpecialsManager.timerToEvent outside scenario 1, the body flies to a fixed offset and hovers
 * there while activeTimer counts. After 25 seconds of hovering it flies back to its start
 * position. While the event is active, TrackBuilder may not switch scenario or spawn tunnels, and
 * SpecialsManager is told when the hover begins and when the return ends.
 */
using UnityEngine;

public class NewsCopter : MonoBehaviour {

    public static NewsCopter instance;
    public GameObject body;

    bool started;
    Vector3 bodyAngles;
    Vector3 startPos;

    Vector3 targetPos = new Vector3(0f, 8f, 30f);

    public float timer;
    public float activeTimer;

    void Awake()
    {

        instance = this;
    }

    void Start()
    {

        startPos = body.transform.localPosition;
    }

    void Update()
    {

        // Volume falls with the body's distance from targetPos: 1 at the target, 2/3 at 9 units
        // and 0 at 27 units.
        this.audio.volume = (3f - Vector3.Distance(body.transform.localPosition, targetPos) / 3f) / 3f;

        if (!Stats.instance.isDead)
            transform.localPosition = PlayerInit.instance.transform.localPosition + Vector3.up * Mathf.Sin(activeTimer);

        if (!started && this.timer > SpecialsManager.instance.timerToEvent
            && TrackBuilder.instance.currScenario != 1)
        {

            // The timer only counts while no event runs, so the next event waits the full interval
            // after this one ends.
            this.timer = 0;

            started = true;

            TrackBuilder.instance.canSwitchScenario = false;
            TrackBuilder.instance.canSpawntunnel = false;
        }

        if (started)
        {

            if (activeTimer > 25f)
            {

                body.transform.localPosition = Vector3.MoveTowards(body.transform.localPosition, startPos, Time.deltaTime * 15f);
                bodyAngles = body.transform.localEulerAngles;
                bodyAngles.y = Mathf.MoveTowardsAngle(bodyAngles.y, -180f, Time.deltaTime * 20f);
                body.transform.localEulerAngles = bodyAngles;

                // The exact comparison works because MoveTowards lands exactly on the target once
                // it is within one step.
                if (body.transform.localPosition == startPos)
                {

                    activeTimer = 0f;
                    started = false;

                    TrackBuilder.instance.canSwitchScenario = true;
                    TrackBuilder.instance.canSpawntunnel = true;
                    SpecialsManager.instance.OnNewsCopterEnd();
                }
            }
            else
            {

                body.transform.localPosition = Vector3.MoveTowards(body.transform.localPosition, targetPos, Time.deltaTime * 2f);
                bodyAngles = body.transform.localEulerAngles;
                // The heading turns 3 degrees further for each second of hovering, ending near
                // -120 at 25 seconds.
                bodyAngles.y = Mathf.MoveTowardsAngle(bodyAngles.y, -45f - 3 * activeTimer, Time.deltaTime * 6);
                body.transform.localEulerAngles = bodyAngles;

                if (body.transform.localPosition == targetPos)
                {

                    // activeTimer only advances once the body sits exactly on the target, so the
                    // 25 seconds count from arrival.
                    activeTimer += Time.deltaTime;

                    if (!SpecialsManager.instance.IsSpecialRunning())
                        SpecialsManager.instance.OnNewsCopterStart();
                }
            }
        }
        else
        {

            this.timer += Time.deltaTime;
        }
    }
}
