/*
 * Exit sends SkipTutorial up this object's parent chain.
 */
using UnityEngine;

public class TutExit : MonoBehaviour
{
    void Exit()
    {
        SendMessageUpwards("SkipTutorial");
    }
}
