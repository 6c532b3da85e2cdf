/*
 * Runs on each physics step. It finds the local and remote players by tag, measures the distance
 * to each, picks the nearer one as player and calls E.Shoot when either is within 15 units. It
 * then rotates enemyArrow toward the chosen player's position raised by 0.475, offset by setAngle.
 * On a tie, tempTarget is used as the target instead.
 */
using UnityEngine;

public class Targeting : MonoBehaviour
{
    public Enemy E;
    public float setAngle = 90f;
    public GameObject localPlayer;
    public GameObject remotePlayer;
    public Transform player;
    public Vector2 localV2;
    public Vector2 remoteV2;
    public float localDist;
    public float remoteDist;

    public GameObject tempTarget;
    public GameObject enemyArrow;

    private void FixedUpdate() {

        // The tag lookups repeat on every step, so a player that is respawned or replaced is
        // picked up again.
        localPlayer = GameObject.FindGameObjectWithTag("localPlayer");
        remotePlayer = GameObject.FindGameObjectWithTag("remotePlayer");

        // Assigning the Vector3 difference to a Vector2 drops z.
        localV2 = localPlayer.transform.position - transform.position;
        remoteV2 = remotePlayer.transform.position - transform.position;

        RaycastHit2D raycastLocal = Physics2D.Raycast(transform.position, localV2);
        RaycastHit2D raycastRemote = Physics2D.Raycast(transform.position, remoteV2);


        Debug.DrawRay(transform.position, localV2, Color.blue);

        Debug.DrawRay(transform.position, remoteV2, Color.green);

        //Distance X and Y
        Vector3 enemyPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        Vector3 localPos = new Vector3(localPlayer.transform.position.x, localPlayer.transform.position.y, localPlayer.transform.position.z);
        Vector3 remotePos = new Vector3(remotePlayer.transform.position.x, remotePlayer.transform.position.y, remotePlayer.transform.position.z);

        // Sums the absolute x and y differences, so offsets can't cancel: a player at (+5, -5)
        // measures 10.
        localDist = Mathf.Abs(localPos.x - enemyPos.x) + Mathf.Abs(localPos.y - enemyPos.y);
        // Mirrors the local distance for the remote player.
        remoteDist = Mathf.Abs(remotePos.x - enemyPos.x) + Mathf.Abs(remotePos.y - enemyPos.y);


        if (localDist < 0) {
            localDist *= -1;
        }

        if (remoteDist < 0) {
            remoteDist *= -1;
        }

        // Example: local 6, remote 9 picks the local player; local 7, remote 7 falls through to
        // tempTarget.
        if(localDist < remoteDist) {
            player = localPlayer.transform;
        } else if (remoteDist < localDist) {
            player = remotePlayer.transform;
        } else {
            player = tempTarget.transform;
        }

        // One player in range is enough: local 20 and remote 12 still calls Shoot, and the call
        // repeats on every physics step while the condition holds.
        if (remoteDist <= 15 || localDist <= 15) {
            E.Shoot();
        }

        // 0.475 raises the aim point above the player's pivot.
        Vector3 playerOffset = new Vector3(player.position.x, player.position.y + 0.475f, player.position.z);

        if (player != null) {
            Vector3 difference = playerOffset - enemyArrow.transform.position;
            float rot_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            // Subtracting setAngle shifts the arrow's zero: with 90, a target straight above
            // (rot_z 90) gives a rotation of 0, and one straight right gives -90.
            enemyArrow.transform.rotation = Quaternion.AngleAxis(rot_z - setAngle, Vector3.forward);
        }
    }
}
