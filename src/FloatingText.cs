/*
 * Popup text that destroys itself once its animation clip has played through and whose label is
 * set through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Animator animator;
    private Text damageText;

    void Awake() 
    {
        // Reads the clip playing on layer 0 when the object wakes; its length sets the lifetime.
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length); 

        damageText = animator.GetComponent<Text>();
    }

    public void SetText(string text) 
    {
        damageText.text = text;
    }
}
