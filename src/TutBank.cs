/*
 * On enable, turns off the first menu arrow and collider and turns on the second pair, moving the
 * tutorial highlight.
 */
using UnityEngine;

public class TutBank : MonoBehaviour
{
    public GameObject MenuArrow1;
    public GameObject MenuArrow2;

    public Collider menuCollider1;
    public Collider menuCollider2;

    void OnEnable()
    {
        MenuArrow1.SetActive(false);
        MenuArrow2.SetActive(true);
        menuCollider1.enabled = false;
        menuCollider2.enabled = true;
    }
}
