/*
 * Creates floating popup text on the scene's UI canvas. Initialize must run first: it finds the
 * object named "Canvas" and loads the TextParent prefab from Resources only once. CreatePopupText
 * then clones the prefab and moves it to the screen point of a world position. That point is
 * offset at random by up to 0.5 units on each axis so that repeated popups do not stack.
 */
using UnityEngine;

public class FloatingTextController : MonoBehaviour
{
    [SerializeField] private static FloatingText popupText;
    private static GameObject canvas;

    public static void Initialize() 
    {
        canvas = GameObject.Find("Canvas");
        if (!popupText)
        {
            popupText = Resources.Load<FloatingText>("Prefabs/TextParent");
        }    
    }

    public static void CreatePopupText(string text, Transform location)
    { 
        FloatingText instance = Instantiate(popupText);
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(new Vector2(location.position.x + Random.Range(-0.5f, 0.5f), location.position.y + Random.Range(-0.5f, 0.5f)));

        // Parented to the canvas, where it is drawn, at the location's screen point.
        instance.transform.SetParent( canvas.transform, false);
        // The parent is set with worldPositionStays false, and the position is then set to the
        // screen point.
        instance.transform.position = screenPosition;
        instance.SetText(text);
    }
}
