/*
 * Builds a level layout, which so far is one starting room. Start picks a random prefab from
 * startingRooms and places it at the origin with no rotation. It records the room in the rooms
 * list and then logs that generation is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratorScript : MonoBehaviour
{
    public GameObject[] startingRooms;
    public GameObject[] trapRooms;
    public GameObject[] itemRooms;
    public GameObject[] bossRooms;
    public int floorNumber;
    public List<GameObject> rooms;

    public void Start()
    {
        StartingRoom();

    }


    void StartingRoom()
    {
        print("Starting Room Generating...");

        // The integer upper bound is exclusive, so the index is always a valid array slot; an
        // empty array makes the lookup throw.
        int index = Random.Range(0, startingRooms.Length);
        GameObject root = Instantiate(startingRooms[index], new Vector3(0, 0, 0), Quaternion.identity);
        rooms.Add(root); //starting room

        DoneGenerating();
    }

    void DoneGenerating()
    {
        print("Done Generating!");
    }

}
