/*
 * Starts the boss fight the first time the player enters this trigger. It shows the boss UI,
 * activates the boss, swaps the music, and disables its own BoxCollider2D so it fires only once.
 */
using UnityEngine;

public class EnterBoss : MonoBehaviour
{
    public GameObject bossObject;
    public GameObject bossUI;
    public AudioSource audioSource;
    public AudioClip bossMusic;
    void ChangeBGM()
    {
        audioSource.Stop();
        // The boss track plays at 0.35 volume through PlayOneShot on the same source once the
        // current clip stops.
        audioSource.PlayOneShot(bossMusic, 0.35f);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            bossUI.SetActive(true);
            bossObject.SetActive(true);
            ChangeBGM();
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
