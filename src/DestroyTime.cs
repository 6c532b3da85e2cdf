/*
 * Schedules this object's destruction, destroytime seconds ahead, from Update.
 */
using UnityEngine;

public class DestroyTime : MonoBehaviour
{
    [SerializeField] private float destroytime;

    void Update()
    {
        Destroy(gameObject, destroytime);
    }
}
