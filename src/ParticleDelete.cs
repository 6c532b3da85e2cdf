using UnityEngine;

public class ParticleDelete : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Calling Destroy again every frame keeps rescheduling it, but the object still goes half
        // a second after the first call.
        Destroy(gameObject, 0.5f);
    }
}
