/*
 * Pans the camera to this object once isPanning is set, plays its animation, then pans back to the
 * player and clears both pan flags. Doors lose their box collider after the animation.
 * Multi-switches report to extraTarget's MultiObjectCheck and, if that completes it, leave the
 * camera where it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanToObject : MonoBehaviour
{
    public bool isPanning;
    public float waitTime;
    public float smooth;
    public bool routineStarted;
    private Transform cameraTrans;
    private Transform charTransform;
    public GameObject extraTarget; //multi reference
    private GameObject player;
    private Animator anim;
    private AudioSource audioSource;
    public AudioClip doorOpening;
    void Start()
    {
        cameraTrans = Camera.main.transform;
        charTransform = GameObject.Find("Player").transform;
        anim = gameObject.GetComponent<Animator>();
        audioSource = GameObject.Find("GameManager").GetComponent<AudioSource>();
    }

    private void LateUpdate()
    {
        if (isPanning && routineStarted == false)
        {
            StartCoroutine(CameraPanning());
            // routineStarted is never cleared, so each component pans only once.
            routineStarted = true;
        }
    }

    IEnumerator CameraPanning()
    {
        yield return new WaitForSeconds(0.9f);
        Vector3 newCamPos = new Vector3(transform.position.x, transform.position.y, cameraTrans.position.z);
        // The exact comparison ends the loop because MoveTowards returns the target itself once it
        // is within one step of smooth times deltaTime.
        while (cameraTrans.position != newCamPos)
        {
            cameraTrans.position = Vector3.MoveTowards(cameraTrans.position, newCamPos, smooth * Time.deltaTime);

            yield return null;
        }

        if (anim != null)
        {
            anim.enabled = true;
            // waitTime gives the animation time to play before the door or switch logic runs.
            yield return new WaitForSeconds(waitTime);

            if (gameObject.CompareTag("Door"))
            {
                Destroy(gameObject.GetComponent<BoxCollider2D>());
                anim.enabled = false;
            }
            else if (gameObject.CompareTag("MultiSwitch"))
            {
                extraTarget.GetComponent<MultiObjectCheck>().CheckStatus(gameObject);

                if (extraTarget.GetComponent<MultiObjectCheck>().targetReached)
                {
                    // Ending here skips the pan back and leaves the flags set, because the door's
                    // own PanToObject, set panning by CheckStatus, takes the camera.
                    yield break;
                }
            }
        }

        //Transition back to pan to player
        newCamPos = new Vector3(charTransform.position.x, charTransform.position.y, cameraTrans.position.z);
        // The player's position is read once, so the camera ends where the player stood when this
        // pan back began.
        while (cameraTrans.position != newCamPos)
        {
            cameraTrans.position = Vector3.MoveTowards(cameraTrans.position, newCamPos, smooth * Time.deltaTime);

            yield return null;
        }
        //stops coroutine
        isPanning = false;
        CameraFollow.isPanning = false;

        yield break;
    }

    //Called via animation
    public void PlaySound()
    {
        audioSource.clip = doorOpening;
        audioSource.Play();
    }
}
