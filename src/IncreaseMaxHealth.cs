/*
 * Health upgrade orb whose UpgradeHealth relies on Start having cached the player, the UI canvas
 * and the sound list. It plays a shatter sound, flings five fragments and raises
 * Rules.MAX_PLAYER_HEALTH by one. It then heals one point, adds a heart background and starts this
 * orb's animator, and fades out the paired mana orb.
 */
using UnityEngine;

public class IncreaseMaxHealth : MonoBehaviour
{
    GameObject canvas;
    GameObject playerObject;
    [Header("Others")]
    public GameObject manaObject;
    public GameObject orbDrops;
    private SoundsList soundsList;
    // Start is called before the first frame update
    void Start()
    {
        playerObject = GameObject.FindGameObjectWithTag("Player");
        canvas = GameObject.FindGameObjectWithTag("UI");
        soundsList = GameObject.Find("GameManager").GetComponent<SoundsList>();
    }
    public void UpgradeHealth()
    {
        AudioSource.PlayClipAtPoint(soundsList.orbShatter, transform.position);
        for (int i = 0; i < 5; i++)
        {
            // The int overload gives -180 to 179. The orb is turned so transform.up points that
            // way, the fragment gets speed 3 along it, and the rotation is then reset.
            float rotation = Random.Range(-180, 180);
            transform.rotation = Quaternion.AngleAxis(rotation, transform.forward);
            GameObject newOrbDrops = Instantiate(orbDrops, transform.position, transform.rotation);
            newOrbDrops.GetComponent<Rigidbody2D>().velocity = transform.up * 3;
            transform.rotation = Quaternion.identity;
        }
        Rules.MAX_PLAYER_HEALTH++;
        playerObject.GetComponent<PlayerStats>().Heal(1);
        canvas.GetComponent<PlayerStatFill>().AddHeartBG();
        GetComponent<Animator>().enabled = true;
        manaObject.AddComponent<FadeToWhite>();
    }
}
