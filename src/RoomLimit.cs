/*
 * Room trigger that acts when the player found at Start enters. It gives the main camera's
 * CameraFollow this room's X and Y limits and makes this trigger's position the player's
 * spawnPoint. If hasEvent is set, it sets each object in eventObjects active or inactive to match
 * isEnable.
 */
using UnityEngine;

public class RoomLimit : MonoBehaviour
{
    public Vector2 roomLimitX = Vector2.zero;
    public Vector2 roomLimitY = Vector2.zero;
    public bool hasEvent;
    public GameObject[] eventObjects;
    public bool isEnable;
    GameObject player;
    CameraFollow cameraScript;
    MovementNAnimation movementScript;
    
    void Start()
    {
        cameraScript = Camera.main.GetComponent<CameraFollow>();
        //Get current player
        player = GameObject.FindWithTag("Player");
        movementScript = player.GetComponent<MovementNAnimation>();

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Compared by reference to the object tagged Player at Start, not by tag.
        if(coll.gameObject == player)
        {
            cameraScript.xRoomLimits = roomLimitX;
            cameraScript.yRoomLimits = roomLimitY;
            movementScript.spawnPoint = transform.position;
            if (hasEvent)
            {
                foreach(GameObject gameObject in eventObjects)
                {
                    gameObject.SetActive(isEnable);
                }
            }
        }
    }
}
