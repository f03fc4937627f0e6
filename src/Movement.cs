/*
 * Drives the player object forward each physics step, accelerating up to maxSpeed, and bends its
 * path around a pivot set through SetPoint. It also fades in the engine sound, shifts its pitch
 * with speed and spins the wheel transforms taken from PlayerInit in Start.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

    public static Movement instance;

    public float acceleration;
    public float minSpeed;
    public float maxSpeed;

    public float speed;
    public AudioSource engineSound;

    public Transform point;
    public int speedLevel;

    Transform wheelsF;
    Transform wheelsB;

    void Awake()
    {

        instance = this;
        speed = minSpeed;
    }

    void Start()
    {

        wheelsF = PlayerInit.instance.wheelsF;
        wheelsB = PlayerInit.instance.wheelsB;
    }

    void OnEnable()
    {

        // Restarts at volume 0 so that Update fades the engine up to 1 over two seconds each time
        // the component is enabled.
        engineSound.volume = 0f;
        engineSound.Play();
    }

    void OnDisable()
    {

        engineSound.Stop();
    }

    void FixedUpdate()
    {

        // Speed grows by acceleration * 0.01 per fixed step and is capped at maxSpeed.
        speed += acceleration * 0.01f;
        if (speed > maxSpeed)
            speed = maxSpeed;

        if (point != null)
        {
            // Converts the straight step of speed * 0.01 into degrees on a circle whose radius is
            // the pivot's local x, so curved and straight travel cover the same distance. The sign
            // of x sets the turn direction.
            transform.RotateAround(point.position, Vector3.up, speed * 0.01f * 180f / (3.141f * point.localPosition.x));
        }
        else
        {
            transform.Translate(Vector3.forward * speed * 0.01f);
        }

        // The % operator binds with * from left to right, so the log term is wrapped to the range
        // 0 to 0.25. Pitch therefore rises in repeating steps between 0.9 and 1.15 as speed grows,
        // starting at 0.9 at minSpeed.
        engineSound.pitch = 0.9f + 0.3f * Mathf.Log(3f * (speed - minSpeed) + 1f) % 0.25f;
    }

    void Update()
    {

        engineSound.volume = Mathf.MoveTowards(engineSound.volume, 1f, 0.5f * Time.deltaTime);

        wheelsF.Rotate(Vector3.right, 50f * speed * Time.deltaTime);
        wheelsB.Rotate(Vector3.right, 50f * speed * Time.deltaTime);
    }

    public void SetPoint(Transform newPoint)
    {

        point = newPoint;
    }
}
