/*
 * Keeps a blockade still until GoGoGo is received, then slides it sideways for a short distance,
 * choosing left when both directions are allowed. Its target marker is hidden while the super
 * shield is active and nitroTimer is above 1.
 */
using UnityEngine;

public class MovingBlockade : MonoBehaviour {

    public Transform body;
    public bool canGoLeft;
    public bool canGoRight;
    public ParticleSystem targetMark;

    bool started;
    float turning;

    void FixedUpdate()
    {

        if (!started) return;

        if (turning != 0f)
        {

            // Moves 0.02 per fixed step while turning decays by 0.01, so the blockade moves for
            // about 100 steps and roughly 2 units before stopping.
            transform.Translate(Vector3.right * Mathf.Sign(turning) * 0.02f);
            turning = Mathf.MoveTowards(turning, 0, 0.01f);
        }
    }

    void Update()
    {

        if (PickUps.instance.nitroTimer > 1f && PickUps.instance.IsSuperShieldActive())
        {

            if (targetMark.isPlaying)
                targetMark.Stop();
        }
        else
        {

            if (targetMark.isStopped)
                targetMark.Play();
        }
    }

    void GoGoGo()
    {

        started = true;

        if (canGoLeft)
        {

            turning = -1f;
        }
        else if (canGoRight)
        {

            turning = 1f;
        }
    }
}
