/*
 * On its first frame, plays the heart-appear clip from the GameManager's SoundsList and spawns
 * droppedItem here with its CircleCollider2D off. Half a second later it turns that collider back
 * on, so the drop can't be collected the moment it appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public GameObject droppedItem;
    private SoundsList soundsList;

    private void Awake()
    {
        soundsList = GameObject.Find("GameManager").GetComponent<SoundsList>();
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DropHearts());
    }

    IEnumerator DropHearts()
    {
        AudioSource.PlayClipAtPoint(soundsList.heartAppear, transform.position);
        GameObject instance = null;
        if (Application.isEditor || Application.isPlaying)
        {
            instance = Instantiate(droppedItem, transform.position, Quaternion.identity);
            instance.GetComponent<CircleCollider2D>().enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        instance.GetComponent<CircleCollider2D>().enabled = true;
    }
}
