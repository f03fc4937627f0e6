/*
 * A spinning nitro pickup that hides itself during a special or an active super shield. When the
 * player touches it, it starts nitro and the HUD particle unless the player is dead, and it
 * deactivates on any player contact.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {

    public float rotationSpeed;
    public Transform nitro;

    void Update()
    {

        nitro.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);

        if (SpecialsManager.instance.IsSpecialRunning() || PickUps.instance.IsSuperShieldActive())
            gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {

            if (!Stats.instance.isDead)
            {

                PickUps.instance.NitroStart(false);
                PickUps.instance.shieldHUDParticle.Play();
            }

            gameObject.SetActive(false);
        }
    }
}
