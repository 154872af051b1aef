/*
 * Steps toward newPos at movementSpeed per second on every call, ignoring distance and shotRange.
 */
using UnityEngine;

public class MoveTowardsStop : MonoBehaviour, IMovement
{
    public void Move(float movementSpeed, float distance, Vector2 newPos, float shotRange)
    {
            transform.position = Vector2.MoveTowards(transform.position, newPos, movementSpeed * Time.deltaTime);       
    }
}
