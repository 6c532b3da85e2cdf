using UnityEngine;

/// <summary>
/// Follows the target with SmoothDamp and shifts ahead in the direction of horizontal motion.
/// </summary>
public class SmoothCamera : MonoBehaviour {

// the object the camera follows
public Transform target;

//// OPTIONS FOR INSPECTOR ////
[Header ("Camera Damping")]
// dampens the camera
public float damping = 1.0f;

[Header ("Look Ahead Properties")]
// sets how far the camera will travel when moving
public float lookAheadFactor = 3f;
public float lookAheadReturnSpeed = 0.5f;
public float lookAheadMoveThreshold = 0.1f;

// Seperate Class Variables
private float m_OffsetZ;
private Vector3 m_LastTargetPosition;
private Vector3 m_CurrentVelocity;
private Vector3 m_LookAheadPos;

// Use this for initialization
void Start() {
    m_LastTargetPosition = target.position;
    // Keeps the starting z gap so the camera never moves onto the target's plane.
    m_OffsetZ = (transform.position - target.position).z;
    // Unparenting stops the camera from moving twice when the target moves.
    transform.parent = null;
    }
    
void Update() {
    
    #region Damping 

    // only update lookahead pos if accelerating or deserating
    
    float xMoveDelta = (target.position - m_LastTargetPosition).x;
    
    // The threshold is per frame: at 0.1 a target moving 0.05 units each frame never triggers
    // look-ahead.
    bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;
    
    if (updateLookAheadTarget) {
        // Jumps straight to the full offset, e.g. 3 units right, and only the easing back to zero
        // is gradual.
        m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
    } else {
        // At return speed 0.5 a 3-unit offset takes 6 seconds to return to zero.
        m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos,
            Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
    }

    Vector3 aheadTargetPos = target.position + m_LookAheadPos 
        + Vector3.forward * m_OffsetZ;
    
    // dampen speed per frame
    Vector3 newPos = Vector3.SmoothDamp(transform.position,
        aheadTargetPos, ref m_CurrentVelocity, damping);
    
    // code objects position
    transform.position = newPos;
    
    m_LastTargetPosition = target.position;
    #endregion
}
}
