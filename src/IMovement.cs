/*
 * Movement contract taking speed, distance, a target 2D position and a shot range.
 */
using UnityEngine;

public interface IMovement {

    void Move(float movementSpeed, float distance, Vector2 newPos, float shotRange);

}
