using UnityEngine;

// Moves the cloud over the tilemap (Background)
public class CloudMovement : MonoBehaviour
{
    // General Cloud Movement
    public float movementSpeed = 0.1f;

    void Update()
    {       
        // Moves the cloud
        transform.Translate(new Vector3(-movementSpeed * Time.deltaTime , 0 , 0));

        // Limiting the Cloud (Bringing back to the x beginning position when at x = -4)
        if (transform.position.x <= -4)
        {
            // Wraps the cloud from x = -4 back to x = 4. The z is also reset, so any z set in the
            // scene is replaced after the first wrap.
            transform.position = new Vector3(4,transform.position.y,90.104f);
        }
    }
}
