/*
 * Mana upgrade orb whose UpgradeMana plays the shatter sound, scatters five fragments and raises
 * Rules.MAX_PLAYER_MANA by one bar. It then adds a mana bar to the UI, starts the animator and
 * fades out the paired health orb by adding FadeToWhite.
 */
using UnityEngine;

public class IncreaseMaxMana : MonoBehaviour
{
    GameObject canvas;
    [Header("Others")]
     public GameObject healthObject;
    public GameObject orbDrops;
    private SoundsList soundsList;
    // Start is called before the first frame update
    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("UI");
        soundsList = GameObject.Find("GameManager").GetComponent<SoundsList>();
    }
    public void UpgradeMana()
    {
        AudioSource.PlayClipAtPoint(soundsList.orbShatter, transform.position);
        for (int i = 0; i < 5; i++)
        {
            float rotation = Random.Range(-180, 180);
            transform.rotation = Quaternion.AngleAxis(rotation, transform.forward);
            GameObject newOrbDrops = Instantiate(orbDrops, transform.position, transform.rotation);
            newOrbDrops.GetComponent<Rigidbody2D>().velocity = transform.up * 3;
            transform.rotation = Quaternion.identity;
        }
        // Grows by one bar's worth, for example a max of 60 with manaPerBar 20 becomes 80.
        Rules.MAX_PLAYER_MANA += canvas.GetComponent<PlayerStatFill>().manaPerBar;
        canvas.GetComponent<PlayerStatFill>().AddManaBar();
        GetComponent<Animator>().enabled = true;
        healthObject.AddComponent<FadeToWhite>();
    }
}
