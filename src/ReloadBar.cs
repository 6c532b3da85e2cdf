/*
 * Holds a reference to reloadFill and does nothing when enabled.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ReloadBar : MonoBehaviour{
    public GameObject reloadFill;


    private void OnEnable(){
    }
}
