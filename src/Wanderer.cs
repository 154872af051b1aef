/*
 * Roams around its Start position. Each Move starts ChangeLocation, which picks a random target
 * within 2 units on each axis when the state is Start. Once the object sits on that target, it
 * marks Reached, waits 3 seconds and returns to Start. Move then steps toward the target, staying
 * still while distance is below shotRange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wanderer : MonoBehaviour, IMovement
{

    //Spawn location
    public Vector2 spawnLocation;
    public Vector2 newPosition;


    //The thing that changes
    public string changeLocation = "Start";

    void Start()
    {
        spawnLocation = transform.position;
    }

    private IEnumerator ChangeLocation(float playerDistance)
    {

        if (changeLocation == "Start")
        {
            newPosition = new Vector2(Random.Range(spawnLocation.x - 2, spawnLocation.x + 2), Random.Range(spawnLocation.y - 2, spawnLocation.y + 2));
            changeLocation = "Move";
        }
       

        // Exact equality can hold because Vector2.MoveTowards returns the target itself once it is
        // within one step.
        if (transform.position.x == newPosition.x)
        {
            if (transform.position.y == newPosition.y)
            {
                if(changeLocation != "Reached")
                {
                    changeLocation = "Reached";
                    yield return new WaitForSeconds(3f);
                    changeLocation = "Start";
                }
                
            }
        }
    }
    public void Move(float movementSpeed, float distance, Vector2 newPos, float shotRange)
    {
       
        if (distance < shotRange)
        {
            movementSpeed = 0;
        }
        StartCoroutine(ChangeLocation(distance));
        transform.position = Vector2.MoveTowards(transform.position, newPosition, movementSpeed * Time.deltaTime);
    }
}
