/*
 * Teleport stone that becomes usable once its own Animator is active and enabled. A Player
 * entering it then starts Teleport and enables the GameManager's Respawn. Teleport turns off
 * player control, pins the player to centre while isTeleport is set, plays the VFX, and hides then
 * shows the player. It moves player and camera to targetLocation and shows a transition, then
 * after a second restores control and sets canTeleport and isUpdatePos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportRock : MonoBehaviour
{

    public GameObject targetLocation;
    public GameObject transitionScreen;
    public GameObject teleportVFX;
    private GameObject player;
    private Transform mainCam;
    private Transform playerTrans;
    private MovementNAnimation playerScript;
    private Animator anim;

    private bool isTeleport;

    public Vector2 cameraPos;

    GameObject gameManager;

    public GameObject centre;

    public bool isEnabled;

    Animator selfAnim;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        anim = GameObject.Find("Player").GetComponent<Animator>();
        playerTrans = GameObject.FindWithTag("Player").transform;
        playerScript = GameObject.FindWithTag("Player").GetComponent<MovementNAnimation>();
        mainCam = Camera.main.transform;
        gameManager = GameObject.Find("GameManager");
        selfAnim = GetComponent<Animator>();
      
    }

    // Update is called once per frame
    void Update()
    {
        if(selfAnim.isActiveAndEnabled)
        {
            // Latches true; nothing here sets it false again.
            isEnabled = true;
        }
        if (isTeleport)
        {
            // Lerp with t = 1 returns centre's position exactly, so the player is snapped there
            // every frame.
            playerTrans.position = Vector3.Lerp(playerTrans.position, centre.transform.position, 1f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (isEnabled == true)
        {
            if (coll.gameObject.tag == "Player")
            {
                StartCoroutine(Teleport());
                EnableRespawn();
            }
        }
    }

    private IEnumerator Teleport()
    {
        isTeleport = true;
        playerScript.enabled = false;
        anim.SetBool("isWalking", false);
        Vector2 spawnPos = new Vector2(playerTrans.position.x, playerTrans.position.y + 0.12f);
        GameObject instance = Instantiate(teleportVFX, spawnPos, Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        // The coroutine belongs to this rock, so it keeps running while the player is inactive.
        player.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        player.SetActive(true);
        // Cleared before moving the player, or Update would pull it back to centre.
        isTeleport = false;
        playerTrans.position = targetLocation.transform.position;
        mainCam.position = new Vector3(targetLocation.transform.position.x, targetLocation.transform.position.y,-10);
        Instantiate(transitionScreen, playerTrans.position, Quaternion.identity);
        Destroy(instance);
        yield return new WaitForSeconds(1f);
        player.GetComponent<MovementNAnimation>().canTeleport = true;
        playerScript.enabled = true;
        if(gameObject.name == "TeleportRockTutorial")
        {
            Destroy(GameObject.Find("BG0"));
        }
        player.GetComponent<MovementNAnimation>().isUpdatePos = true;
    }

    void EnableRespawn()
    {
        gameManager.GetComponent<Respawn>().enabled = true;
    }
}
