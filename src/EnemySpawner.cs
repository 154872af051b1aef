/*
 * Builds four rectangular spawn areas around the RoomLocations anchors and clones every enemy
 * template of each room's spawn list to a random point inside its area. The clones stay inactive
 * and sit in the second half of the same list. EnterRoom later activates the clones of the room
 * whose 1-based index equals roomNumber and deactivates those of the other rooms. Start must run
 * before EnterRoom, because it fills LargeList and roomList in matching order.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public int roomNumber;
    float xPos;
    float yPos;

    public GameObject[] RoomLocations;
    public GameObject[] OffSetRooms;
    public Vector2 Offset;

    public Rooms room1;
    public Rooms room2;
    public Rooms room3;
    public Rooms room4;
    public List<List<GameObject>> LargeList = new List<List<GameObject>>(); //a list of all the enemy rooms

    public List<GameObject> room1SpawnList = new List<GameObject>();
    public List<GameObject> room2SpawnList = new List<GameObject>();
    public List<GameObject> room3SpawnList = new List<GameObject>();
    public List<GameObject> room4SpawnList = new List<GameObject>();

    public List<Rooms> roomList = new List<Rooms>();//list of all rooms

    #region Methods
    #region Mono Behaviour Methods

    private void Start()
    {
        //initializes all rooms
        room1 = new Rooms(new Vector2(RoomLocations[0].transform.position.x - Offset.x, (RoomLocations[0].transform.position.x + Offset.x)), new Vector2(RoomLocations[0].transform.position.y - Offset.y, (RoomLocations[0].transform.position.y + Offset.y)), false);
        // Each Rooms gets an x range and a y range stored as (min, max) pairs; an anchor at x 10
        // with Offset.x 3 gives the x range (7, 13).
        room2 = new Rooms(new Vector2(RoomLocations[1].transform.position.x - Offset.x, (RoomLocations[1].transform.position.x + Offset.x)), new Vector2(RoomLocations[1].transform.position.y - Offset.y, (RoomLocations[1].transform.position.y + Offset.y)), false);
        // The third room ignores Offset.y and uses fixed margins below and above its anchor.
        room3 = new Rooms(new Vector2(RoomLocations[2].transform.position.x - Offset.x, (RoomLocations[2].transform.position.x + Offset.x)), new Vector2(RoomLocations[2].transform.position.y - 1.4f, (RoomLocations[2].transform.position.y + 2f)), false);
        room4 = new Rooms(new Vector2(RoomLocations[3].transform.position.x - Offset.x, (RoomLocations[3].transform.position.x + Offset.x)), new Vector2(RoomLocations[3].transform.position.y - Offset.y, (RoomLocations[3].transform.position.y + Offset.y)), false);

        LargeList.Add(room1SpawnList);
        LargeList.Add(room2SpawnList);
        LargeList.Add(room3SpawnList);
        LargeList.Add(room4SpawnList);

        roomList.Add(room1);
        roomList.Add(room2);
        roomList.Add(room3);
        roomList.Add(room4);

        //Add enemies first and spawn them
        SpawnAllEnemies();
    }
    #endregion //Mono Behaviour Methods


    public void SpawnAllEnemies()
    {
        int roomIndex = 0;
        foreach (List<GameObject> enemies in LargeList)
        {
            // The bound is recomputed as the list grows. With 2 templates, i = 0 sees bound 1, i =
            // 1 sees bound 2 after one clone is added, and i = 2 meets bound 2 and stops, so
            // exactly one clone per template is appended.
            for (int i = 0; i < enemies.Count - enemies.Count /2; i++)
            {
                xPos = Random.Range(roomList[roomIndex].xRange.x, roomList[roomIndex].xRange.y);
                yPos = Random.Range(roomList[roomIndex].yRange.x, roomList[roomIndex].yRange.y);
                Vector2 pos = new Vector2(xPos, yPos);
                GameObject spawnedEnemy = Instantiate(enemies[i], pos, Quaternion.identity);
                // Clones start inactive; only EnterRoom turns them on.
                spawnedEnemy.SetActive(false);
                enemies.Add(spawnedEnemy);
            }

            roomIndex++;
        }
    }



    //Spawn a specific room, called when trigger enter
    public void EnterRoom()
    {
        int roomIndex = 0;
        foreach (List<GameObject> enemies in LargeList)
        {
            // Starting at Count / 2 skips the templates and touches only the clones appended by
            // SpawnAllEnemies.
            for (int i = enemies.Count / 2; i < enemies.Count; i++)
            {
                if (roomIndex + 1 == roomNumber)
                {
                    // Entities.Death hides the sprite of a killed enemy, so this check keeps dead
                    // clones hidden when the room is entered again.
                    if (enemies[i].GetComponent<SpriteRenderer>().enabled)
                    {
                        enemies[i].SetActive(true);
                    }
                }
                else
                {
                    enemies[i].SetActive(false);
                }
            }

            roomIndex++;
        }
    }



    #endregion //Methods
}
