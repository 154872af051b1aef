using UnityEngine;

public class RoomEntering : MonoBehaviour
{
    // Trigger to check which room player is in (Calls enemy spawn script with room number)
    private EnemySpawner enemySpawnerScript;

    void Start()
    {
        // Grabs the script for spawning enemies
        enemySpawnerScript = GameObject.Find("GameManager").GetComponent<EnemySpawner>();
    }

    // Trigger between barrer and player - Changes the enemies in the room based on set difficulty on previous room
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "SpawnTrigger")
        {
            // Updates room number (1 2 3)
            string[] names = coll.gameObject.name.Split();
            enemySpawnerScript.roomNumber = int.Parse(names[1]);
            enemySpawnerScript.EnterRoom();
        }
    }
}
