/*
 * Reacts to the player entering this button's trigger by stopping the player's animations and
 * disabling their box collider, then acting on the target's tag: doors and multi-switches start a
 * camera pan through the target's PanToObject, puzzle buttons pan only when InOrderPuzzle accepts
 * the order, and any other target is deactivated. After a pan starts, Update times the press: the
 * button's animator stops after one second and the component disables itself after three.
 */
using UnityEngine;
//Handles various button behaviours upon being stepped on by the player
public class ButtonTrigger : MonoBehaviour
{
    public GameObject targetObject;
    private Animator anim;
    private bool isTriggered;
    private float timer;
    private GameObject player;
    public AudioClip activationSound;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        // The activation sound plays on the AudioSource of the object named GameManager, replacing
        // whatever clip that source held.
        audioSource = GameObject.Find("GameManager").GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (isTriggered)
        {
            timer += Time.deltaTime;

            if (timer > 1f)
            {
                anim.enabled = false;
            }
        }

        // This check sits outside the isTriggered block because timer only advances while
        // triggered; past 3 seconds the flag clears and this component stops updating.
        if (timer > 3f)
        {
            isTriggered = false;
            this.enabled = false;
        }
    }

    //returns the nput and call the method to activate
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            player.GetComponent<MovementNAnimation>().StopAllAnimations();
            player.GetComponent<BoxCollider2D>().enabled = false;
            if (targetObject.CompareTag("Door") || targetObject.CompareTag("MultiSwitch"))
            {
                TriggerPan();
            }
            else if (targetObject.CompareTag("PuzzleButton"))
            {
                TriggerPuzzle();
            }
            else
            {
                TriggerEvent(targetObject);
            }
        }
    }

    public void TriggerEvent(GameObject objectInput)
    {
        objectInput.SetActive(false);
    }

    public void TriggerPan()
    {
        anim.enabled = true;
        PanToObject target = targetObject.GetComponent<PanToObject>();
        target.isPanning = true;
        CameraFollow.isPanning = true;
        isTriggered = true;
        // Removing the button's own circle trigger keeps a second step from starting another pan.
        Destroy(gameObject.GetComponent<CircleCollider2D>());
    }

    public void TriggerPuzzle()
    {
        if (InOrderPuzzle.CorrectOrder(targetObject))
        {
            TriggerPan();
        }
    }

    public void PlayActivationSound()
    {
        audioSource.clip = activationSound;
        audioSource.Play();
    }
}
