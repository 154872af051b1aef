/*
 * Counts reports from the objects in targetObjectArray; when the count equals the array length, it
 * acts by tag. An EnemyTarget boss is stunned, its pillars' colliders and lasers are turned back
 * on and the camera shakes. A Door marks itself reached and starts its camera pan.
 */
using UnityEngine;
//Checks the objects inside an array and determines their status
//i.e. they can only be true if all conditions are met.
public class MultiObjectCheck : MonoBehaviour
{
    public GameObject[] targetObjectArray;
    public int counter;
    public bool targetReached;

    private CameraShake cameraShake;
    private void Start()
    {
        cameraShake = Camera.main.GetComponent<CameraShake>();
    }

    public void CheckStatus(GameObject objectInput)
    {
        foreach(GameObject target in targetObjectArray)
        {
            // Every matching call adds one, so the same object reporting twice counts twice; with
            // three entries, any three matching reports trigger.
            if(objectInput == target)
            {
                counter++;
            }
        }

        if(counter == targetObjectArray.Length)
        {
            if (gameObject.CompareTag("EnemyTarget"))
            {
                gameObject.GetComponent<Boss1>().nextState = Boss1.BehaviourState.Stunned;
                gameObject.GetComponent<Boss1>().StopAllCoroutines();

                foreach (GameObject stunPillar in targetObjectArray)
                {
                    stunPillar.GetComponent<Collider2D>().enabled = true;
                    stunPillar.GetComponent<StunCollider>().EnableLaser();
                }

                cameraShake.UltimateShake();
            }
            else if(gameObject.CompareTag("Door"))
            {
                targetReached = true;
                PanToObject target = gameObject.GetComponent<PanToObject>();
                target.isPanning = true;
                CameraFollow.isPanning = true;
            }
            // Resetting after a trigger lets the next round start from zero.
            counter = 0;
        } 
    }
}
