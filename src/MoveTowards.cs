/*
 * Steps toward newPos at movementSpeed per second, but only while distance is under 3.5; shotRange
 * is ignored.
 */
using UnityEngine;


public class MoveTowards: MonoBehaviour, IMovement
{
   
    public void Move( float movementSpeed, float distance,Vector2 newPos , float shotRange)
    {
        if(distance < 3.5f)
        {
            transform.position = Vector2.MoveTowards(transform.position, newPos, movementSpeed * Time.deltaTime);
        }
    }
}
