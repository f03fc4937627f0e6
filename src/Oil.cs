/*
 * An oil patch that hides its particles if removeOilAmount is above 0 when it spawns, and starts
 * the oil effect when a living player touches it.
 */
using UnityEngine;

public class Oil : MonoBehaviour {

    public GameObject particles;

    void Start()
    {

        if (PickUps.instance.removeOilAmount > 0)
        {

            particles.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player" && !Stats.instance.isDead)
        {

            PickUps.instance.OilStart();
        }
    }
}
