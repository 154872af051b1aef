using UnityEngine;

//Attached to the laser object
public class StunCollider : MonoBehaviour
{
    public bool fireLaser = false;
    public LineRenderer laserRender;
    public ParticleSystem laserParticle;
    public GameObject bossObject;
    // Start is called before the first frame update
    void Start()
    {
        laserParticle = gameObject.GetComponentInChildren<ParticleSystem>();
        laserRender = gameObject.GetComponentInChildren<LineRenderer>();
        // The laser start is fixed once at the first child; only the end follows the boss.
        laserRender.SetPosition(0, gameObject.transform.GetChild(0).position);
        laserRender.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(laserRender.enabled == true)
        {
            laserRender.SetPosition(1, bossObject.transform.position);
        }
    }

    public void EnableLaser()
    {
        laserRender.enabled = true;
    }

    public void DisableLaser()
    {
        laserParticle.Stop();
        laserRender.enabled = false;
    }

    public void ActivatedParticles()
    {
        laserParticle.Play();
    }

    //When the laser hits the target, then its disable the laser and update the fsm thorugh CheckStatus
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Reports only while the boss is charging; other hits are ignored.
        if (collision.gameObject.CompareTag("EnemyTarget") && collision.gameObject.GetComponent<MultiObjectCheck>() != null)
        {
            if (collision.gameObject.GetComponent<Boss1>().currentState == Boss1.BehaviourState.Charging) {
                // The collider is disabled before reporting so each laser counts once toward
                // MultiObjectCheck.
                gameObject.GetComponent<Collider2D>().enabled = false;
                collision.gameObject.GetComponent<MultiObjectCheck>().CheckStatus(gameObject);
                ActivatedParticles();
            }
            
        }
    }
    //Collision handling if the cgarging was triggered before reaching enemy target
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Covers a laser already touching the boss when the charge begins, since Enter has already
        // fired; particles are not started here.
        if (collision.gameObject.CompareTag("EnemyTarget") && collision.gameObject.GetComponent<MultiObjectCheck>() != null)
        {
            if (collision.gameObject.GetComponent<Boss1>().currentState == Boss1.BehaviourState.Charging)
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
                collision.gameObject.GetComponent<MultiObjectCheck>().CheckStatus(gameObject);
            }
        }
    }
}
