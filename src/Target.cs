using UnityEngine;

/// <summary>
/// Only holds a damage text prefab reference.
/// </summary>
public class Target : MonoBehaviour
{
    public GameObject damageText;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
