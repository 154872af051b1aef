/*
 * Shows a prompt when the player first enters this trigger by spawning textImage and keeping its
 * SpriteRenderer. Once that sprite reaches full alpha and completeTask has been set from
 * elsewhere, DelayedFade waits duration seconds. It then sets the prompt's FadeToWhite rate to 1
 * and, half a second later, removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PopUpWords : MonoBehaviour
{
    public GameObject textImage;

    public bool activated;
    public bool completeTask; 

    private SpriteRenderer spriteRenderer;
    private GameObject instance;

    public float duration = 1.5f;
    // Start is called before the first frame update
    void Start()
    {
        activated = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(spriteRenderer != null)
        {
            if(spriteRenderer.color.a >= 1f && completeTask)
            {
                StartCoroutine(DelayedFade());

            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if(!activated)
            {
                 instance = Instantiate(textImage);
                 spriteRenderer  = instance.GetComponent<SpriteRenderer>();
            }
            activated = true;
        }
    }
    private IEnumerator DelayedFade()
    {
        yield return new WaitForSeconds(duration);
        instance.GetComponent<FadeToWhite>().rateOverTime = 1f;
        yield return new WaitForSeconds(0.5f);
        // Removes only this component, which ends the Update checks; the spawned prompt object is
        // left alone.
        Destroy(this);
       

    }
}
