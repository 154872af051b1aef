using UnityEngine;

// Makes enemies face the direction of the player, like a bow aiming at the player

public class RotateToFace : MonoBehaviour
{
    public GameObject target; // Player most likey (though anything can be purposed)

    void Update()
    {
        // Rotates the object so it faces the target
        transform.rotation = Quaternion.LookRotation(Vector3.forward, target.transform.position - transform.position);
    }
}
