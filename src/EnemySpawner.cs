/*
 * Every five seconds, spawns one of each prefab in selectedEnemies near this spawner. Each copy is
 * shifted by a random amount of up to 0.5 units on x and y. When the timer passes 5, it restarts
 * at zero and any overshoot is dropped.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public bool hostile;
    public bool friendly;
    public GameObject[] Enemies;
    public GameObject[] selectedEnemies;
    public float time;

    public Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        time += 1f * Time.deltaTime;

        if (time > 5) 
        {
            time = 0f;

            for (int i = 0; i < selectedEnemies.Length; i++) 
            {
                offset = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);

                Instantiate(selectedEnemies[i], this.transform.position + offset, this.transform.rotation);
            }
        }
    }
}
