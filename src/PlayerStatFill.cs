/*
 * Builds and updates the HUD hearts, mana bars and special-attack charge display. Awake writes the
 * maximum health and mana into Rules and creates the starting icons. PlayerStats calls the
 * increase and decrease methods with its clamped new totals. Each mana bar holds manaPerBar points
 * and has children named "Mana Bar Normal", "Charging Bar" and "Mana Bar Full". ChargingSpecial is
 * driven every frame while charging, and UnFillCharge resets it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatFill : MonoBehaviour
{
    [Header("Canvas")]
    public Transform healthCanvas;
    [Header("Canvas")]
    public Transform healthBGCanvas;
    [Header("Canvas")]
    public Transform manaCanvas;
    [Header("Health Variables")]
    public List<GameObject> heartsList;
    public List<GameObject> heartsBGList;
    public GameObject heartObject;
    public GameObject heartBGObject;
    public int startingHealth;

    [Header("Mana Variables")]
    public int manaPerBar;
    public List<GameObject> manaBarList;
    public GameObject manaBarObject;
    public int startingManaBar;
    GameObject manaBarFull;
    GameObject manaBarNormal;
    GameObject manaBarCharge;
    int manaBarIndex;
    int manaFill;
    float maxChargeValue;
    [HideInInspector]
    public float chargeBarValue;

    [Header("Other Variables")]
    float chargeDelayTimer = 1;
    public AudioSource audioSourceExternal;
    public AudioClip chargeComplete;


    void Awake() {
        audioSourceExternal = GetComponentInParent<AudioSource>();
        Rules.MAX_PLAYER_HEALTH = startingHealth;
        // Example: 3 starting bars of 20 mana give a maximum of 60.
        Rules.MAX_PLAYER_MANA = startingManaBar * manaPerBar;
        for (int i = 0; i < Rules.MAX_PLAYER_HEALTH; i ++) {
            GameObject go = Instantiate(heartObject);
            heartsList.Add(go);
            go.name = "Heart " + i;
            go.transform.SetParent(healthCanvas, false);
            GameObject goBG = Instantiate(heartBGObject);
            heartsBGList.Add(goBG);
            goBG.name = "Heart BG " + i;
            goBG.transform.SetParent(healthBGCanvas, false);
        }

        for (int i = 0; i < startingManaBar; i ++) {
            GameObject go = Instantiate(manaBarObject);
            manaBarList.Add(go);
            go.name = "Mana Bar " + i;
            go.transform.SetParent(manaCanvas, false);
        }

    }

    public void OnHealthIncrease(int health) {
        int startingValue = heartsList.Count;
        // Adds hearts until the list length equals the new health; if health is at or below the
        // count, nothing is added.
        for (int i = startingValue; i < health; i ++) {
            GameObject go = Instantiate(heartObject);
            heartsList.Add(go);
            go.name = "Heart " + i;
            go.transform.SetParent(healthCanvas, false);
        }
    }

    public void OnHealthDecrease(int health) {

        // Hearts are taken from the end. Each plays its animation and is destroyed 0.7 seconds
        // later, but it leaves the list at once, so Count matches health immediately. A
        // non-positive difference removes nothing.
        int toRemove = heartsList.Count - health;
        for (int i = 1; i <= toRemove; i++) {
            int indexRemoval = heartsList.Count - 1;
            heartsList[indexRemoval].GetComponent<Animator>().enabled = true;
            Destroy(heartsList[indexRemoval], 0.7f);
            heartsList.RemoveAt(indexRemoval);
        }
    }

    public void OnManaIncrease(int mana) {
        // Example with 20 per bar: mana 45 gives index 2 and fill 5, so bar 1 is set full and bar
        // 2 a quarter full. Only the bar just below is filled, so earlier bars are assumed to be
        // full already.
        manaBarIndex = mana / manaPerBar;
        manaFill = mana % manaPerBar;

        if (manaBarIndex > 0) {
            manaBarNormal = manaBarList[manaBarIndex - 1].transform.Find("Mana Bar Normal").gameObject;
            manaBarNormal.GetComponent<Image>().fillAmount = 1;
        }

         // At maximum mana the index equals the bar count, so there is no partial bar to draw.
         if (manaBarIndex == manaBarList.Count) {
            return;
        }

        manaBarNormal = manaBarList[manaBarIndex].transform.Find("Mana Bar Normal").gameObject;
        manaBarNormal.GetComponent<Image>().fillAmount = (float) manaFill/manaPerBar;
  
    }

    public void OnManaDecrease(int mana) {
        manaBarIndex = mana / manaPerBar;
        manaFill = mana % manaPerBar;

        // Example with 20 per bar: mana 25 empties bars 1 onward, then draws bar 1 at 0.25.
        for (int i = manaBarIndex; i < manaBarList.Count; i ++) {
            manaBarNormal = manaBarList[i].transform.Find("Mana Bar Normal").gameObject;

            manaBarNormal.GetComponent<Image>().fillAmount = 0;
        }
        
        manaBarNormal = manaBarList[manaBarIndex].transform.Find("Mana Bar Normal").gameObject;
        manaBarNormal.GetComponent<Image>().fillAmount = (float) manaFill/manaPerBar;
    }

    public void ChargingSpecial(int mana) {
        maxChargeValue = Rules.MAX_PLAYER_MANA;
        // The charge is truncated before being split into bar and fill: 47.6 with 20 per bar gives
        // bar 2, fill 7.
        manaBarIndex = (int) chargeBarValue / manaPerBar;
        manaFill = (int) chargeBarValue % manaPerBar;

        
        // At full charge the index is clamped to the last bar, which is drawn full.
        if (manaBarIndex == manaBarList.Count) {
            manaBarIndex = manaBarList.Count - 1;
            manaFill = manaPerBar;
        }

        manaBarCharge = manaBarList[manaBarIndex].transform.Find("Charging Bar").gameObject;
        manaBarCharge.GetComponent<Image>().fillAmount = (float) manaFill/manaPerBar;
        // Thresholds use integer division. With 20 per bar, fills 0 to 5 are yellow-green, 6 to 12
        // blue and 13 to 19 red; a clamped full bar keeps its previous colour.
        if (manaFill < manaPerBar/3) {
            manaBarCharge.GetComponent<Image>().color = new Color32(209, 255, 0, 255);
        } else if (manaFill >= manaPerBar/3 && manaFill < manaPerBar * 2/3) {
            manaBarCharge.GetComponent<Image>().color = new Color32(0, 181, 255, 255);
        } else if (manaFill >= manaPerBar * 2/3 && manaFill < manaPerBar) {
            manaBarCharge.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
        
        // Reaching a new bar marks the one below it full and plays the sound once. Later frames
        // count chargeDelayTimer down and return early, so the charge holds for about a second
        // after each completed bar.
        if (manaBarIndex > 0) {
            manaBarFull = manaBarList[manaBarIndex - 1].transform.Find("Mana Bar Full").gameObject;
            if (!manaBarFull.activeSelf) {
                chargeDelayTimer = 1;
                manaBarFull.SetActive(true);
                audioSourceExternal.clip = chargeComplete;
                audioSourceExternal.Play();
            } else {
                chargeDelayTimer -= Time.deltaTime;
                if (chargeDelayTimer > 0) {
                    return;
                }
            }
        } 

        // The last bar has no following bar to mark it, so it is marked full only when the charge
        // equals the maximum, which MoveTowards reaches exactly.
        if (manaBarIndex == manaBarList.Count -1 && chargeBarValue == maxChargeValue) {
            manaBarFull = manaBarList[manaBarIndex].transform.Find("Mana Bar Full").gameObject;
            if (!manaBarFull.activeSelf) {
                manaBarFull.SetActive(true);
                audioSourceExternal.clip = chargeComplete;
                audioSourceExternal.Play();
            }
        }


        // The charge grows at 20 points per second toward the maximum. It stops once it exceeds
        // the player's current mana, so it can pass that mana by up to one frame's step.
        if (chargeBarValue > mana) {
            return;
        } else {
            chargeBarValue = Mathf.MoveTowards(chargeBarValue, maxChargeValue, 20f * Time.deltaTime);
        }

        
    }

    public void UnFillCharge() {
        // Clears each bar's full marker and charging fill and tints the charging bars black.
        chargeBarValue = 0;
        for (int i = 0; i < manaBarList.Count;  i ++) {
            manaBarFull = manaBarList[i].transform.Find("Mana Bar Full").gameObject;
            manaBarFull.SetActive(false);
            manaBarCharge = manaBarList[i].transform.Find("Charging Bar").gameObject;
            manaBarCharge.GetComponent<Image>().fillAmount = 0;
            manaBarCharge.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        }


    }

    public void AddManaBar() {
        GameObject go = Instantiate(manaBarObject);
        manaBarList.Add(go);
        go.name = "Mana Bar " + manaBarList.Count;
        go.transform.SetParent(manaCanvas, false);
    }

    public void AddHeartBG() {
        GameObject goBG = Instantiate(heartBGObject);
        heartsBGList.Add(goBG);
        goBG.name = "Heart BG " + heartsBGList.Count;
        goBG.transform.SetParent(healthBGCanvas, false);
    }

   
    
}
