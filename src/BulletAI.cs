/*
 * Enemy bullet that finds the player and its PlayerStats on Start, and destroys itself once timer,
 * summed from Time.deltaTime, passes timeLength. It is also destroyed on hitting scenery tags, or
 * on hitting the player while Attack.isSpinning is false, in which case it first deals one damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletAI : MonoBehaviour
{
    float timer;
    public GameObject player;
    public GameObject sword;
    public PlayerStats hScript;
    /// <summary>
    /// In seconds, because timer adds Time.deltaTime each frame, so 1500 means 25 minutes in the
    /// air.
    /// </summary>
    float timeLength = 1500f;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        hScript = player.GetComponent<PlayerStats>();
        sword = GameObject.Find("Sword");
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > timeLength)
        {
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Debris" || coll.gameObject.tag == "WorldBorders" || coll.gameObject.tag == "Door" || coll.gameObject.tag == "MultiSwitch")
        {
            Destroy(this.gameObject);
        }

        if(coll.gameObject.tag == "Player" && !Attack.isSpinning)
        {
            if(hScript == null){
                return;
            }
            hScript.TakeDamage(1);
            Destroy(this.gameObject);
        }
    }
}
