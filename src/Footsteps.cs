/*
 * Spawns footstep particles at the feet and plays a footstep sound each time OnFootStep is called.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    public GameObject footstepParticles;

    public Transform feet;

    public AudioSource footstepSound;


    void Awake() 
    {
        // This replaces any AudioSource set in the Inspector with the first one found on this
        // object or its children.
        footstepSound = GetComponentInChildren<AudioSource>();
    }

    public void OnFootStep() 
    {
        Instantiate(footstepParticles, feet.transform.position, feet.transform.rotation);
        footstepSound.Play();
    }
}
