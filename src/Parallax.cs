using UnityEngine;

/// <summary>
/// Moves each background layer by a share of the camera's horizontal movement, so farther layers
/// appear to scroll at a different rate.
/// </summary>
public class Parallax : MonoBehaviour {

    public Transform[] backgrounds; //array (list) of all background layers.
    private float[] parallaxScales;             //the proportion of camera's movement to move the background by
    public float smoothing = 1f;                //How smooth the parallax goes

    private Transform cam;              //reference to the main cameras's transform
    private Vector3 previousCamPos;     //The position of the camera in the previous frame

    //Is called when the script is loaded/initialized before the start function
    void Awake(){
        //set up the camera reference
        cam = Camera.main.transform;
    }

    void Start(){
        //The previous frame has the current frame's camera position
        previousCamPos = cam.position;

        //assigning coresponding parallaxScales

        parallaxScales = new float[backgrounds.Length];

        for (int x = 0; x < backgrounds.Length; x++) {
            // The scale is the negated z, so a layer at z = 5 gets scale -5 and one at z = -2 gets
            // scale 2; a layer at z = 0 never moves.
            parallaxScales[x] = backgrounds[x].position.z * -1;
        }
    }

    /// <summary>
    /// Uses only camera x, so vertical camera motion never shifts the layers.
    /// </summary>
    void Update() {

        for (int x = 0; x < backgrounds.Length; x++) {
            
            //the parallax is the opposite of the camera movement because
            //the previous frame multiplied by the scale

            float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[x];
            //set target position which is the current position plus the parallax
            float backgroundTargetPositionX = backgrounds[x].position.x + parallax;
            //create a target position which is the background's current
            //position with its x position changed
            Vector3 backgroundTargetPos = new Vector3
                (backgroundTargetPositionX, backgrounds[x].position.y, backgrounds[x].position.z);
            //fade between current position and the target position using lerp
            backgrounds[x].position = Vector3.Lerp
                (backgrounds[x].position, backgroundTargetPos, smoothing * Time.deltaTime);
        }
        //move previousCamPos toward the camera by the same share, so the rest
        //of the step is applied in later frames
        previousCamPos = Vector3.Lerp(previousCamPos, cam.position, smoothing * Time.deltaTime);
    }
}
