using UnityEngine;

public class FloatingTextController : MonoBehaviour
{
    [SerializeField] private static FloatingText popupText;
    private static GameObject canvas;

    /// <summary>
    /// Must run before CreatePopupText. It finds the object named Canvas and loads the prefab only
    /// once.
    /// </summary>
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

        // Parented to the canvas only to place it in screen space, then unparented with its local
        // values kept as they are.
        instance.transform.SetParent( canvas.transform, false);
        instance.transform.position = screenPosition;
        instance.SetText(text);
        instance.transform.SetParent(null, false);
    }
}
