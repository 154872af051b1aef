/*
 * Shows the boss health bar. Both images start invisible and fade in over one second at start.
 * Each frame the fill is resynced from the boss's current health, and the bar fades out once that
 * health reaches zero. Maximum health is read only once, in Awake, so the fill ratio assumes it
 * never changes later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossHealthUI : MonoBehaviour
{
    public Image bossHealthBar;
    public Image bossHealthBarFill;

    public GameObject bossObject;

    private float maxHealth;
    private float currHealth;

    void Awake() {
        bossHealthBar.canvasRenderer.SetAlpha(0.0f);
        bossHealthBarFill.canvasRenderer.SetAlpha(0.0f);
        // currHealth starts at the maximum, so Update redraws only once the boss has lost health.
        maxHealth = bossObject.GetComponent<Entities>()._maxHealth;
        currHealth = maxHealth;
        
    }
    // Start is called before the first frame update.
    void Start() {
        StartCoroutine(FadeInHealth());
    }

    // Update is called once per frame.
    void Update() {
        if (bossObject == null) {
            return;
        }

        if (bossObject.GetComponent<Boss1>()._currentHealth != currHealth) {
            BossHealthFill(bossObject.GetComponent<Boss1>()._currentHealth);
        }

        // Repeats every frame while health is 0 or below, restarting the fade each time.
        if (bossObject.GetComponent<Boss1>()._currentHealth <= 0) {
            StartCoroutine(FadeOutHealth());
        }
    }

    public void BossHealthFill(float health)
    {
        // Returns before storing health, so currHealth keeps its last positive value and Update
        // calls this again on every frame after death.
        if (health <= 0) {
            bossHealthBarFill.fillAmount = 0f;
            return;
        }

        currHealth = health;
        // Fill is the fraction of maximum left: with a maximum of 200 and health 50 the bar is
        // drawn at 0.25.
        bossHealthBarFill.fillAmount = currHealth / maxHealth;


    }

    IEnumerator FadeInHealth() {
        bossHealthBar.CrossFadeAlpha (1.0f, 1.0f, false);
        bossHealthBarFill.CrossFadeAlpha (1.0f, 1.0f, false);
        yield return new WaitForSeconds(1f);
    }
    IEnumerator FadeOutHealth() {
        bossHealthBar.CrossFadeAlpha (0f, 1.0f, false);
        bossHealthBarFill.CrossFadeAlpha (0f, 1.0f, false);
        yield return new WaitForSeconds(1f);
    }
}
