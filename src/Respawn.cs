using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public GameObject spawnRift;
    public int respawnTime = 3;
    public bool startReviveProcess = true;

    // Creates a list to store dead enemies
    public List<GameObject> deadEnemies = new List<GameObject>();

    void Start()
    {
        // Clears the list (for safety)
        deadEnemies.Clear();
    }

    void Update()
    {
        // Calls the ReSpawn function
        ReSpawn();
    }

    // Checks if there are any dead enemies to respawn
    void ReSpawn()
    {
        if (deadEnemies.Count != 0)
        {
            StartCoroutine(ReviveNext());  
        }
    }

    /// <summary>
    /// Revives one enemy per pass. startReviveProcess gates it, so the coroutine that Update starts
    /// every frame exits at once while a revive is pending.
    /// </summary>
    IEnumerator ReviveNext()
    {
        if (startReviveProcess)
        {
            startReviveProcess = false;
            yield return new WaitForSeconds(respawnTime);
            // The rift plays at the enemy's position for 0.4 seconds before the enemy reappears
            // there.
            GameObject instance = Instantiate(spawnRift, deadEnemies[0].transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.4f);
            Destroy(instance);
            deadEnemies[0].SetActive(true); 
            deadEnemies[0].transform.rotation = Quaternion.identity;
            // Always removes the head of the list, so enemies come back in the order they were
            // added, one every respawnTime + 0.4 seconds.
            deadEnemies.Remove(deadEnemies[0]);
            startReviveProcess = true;
        }
    }   
}
