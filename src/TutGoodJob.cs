/*
 * Play emits one particle and starts the sound if it is silent. Particles are cleared every frame
 * while Stats reports death.
 */
using UnityEngine;

public class TutGoodJob : MonoBehaviour
{
    public static TutGoodJob instance;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if(Stats.instance.isDead)
            particleSystem.Clear();
    }

    public void Play()
    {
        particleSystem.Emit(1);
        if(!audio.isPlaying)
            audio.Play();
    }
}
