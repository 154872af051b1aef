/*
 * A short-lived slash that destroys itself after one second. On trigger contact it deals 50 damage
 * to enemy targets through a GetHurt message and spawns two hit effects, or passes destructibles
 * to the sword's Attack.GrassDestroy.
 */
using UnityEngine;

public class UltimateSlash : MonoBehaviour
{
    public GameObject vfxDamage;
    public GameObject vfxDamage2;
    public Attack attack;
    public int damage = 50;

    // Start is called before the first frame update.
    void Start() {
        attack = GameObject.Find("Sword").GetComponent<Attack>();
        Destroy(this.gameObject, 1f);
    }
   void OnTriggerEnter2D(Collider2D coll)
   {
       if (coll.gameObject.tag == "EnemyTarget") {
           coll.SendMessage("GetHurt", damage);
           Instantiate(vfxDamage, coll.transform.position, Quaternion.identity);
           Instantiate(vfxDamage2, coll.transform.position, Quaternion.identity);
       }

       if (coll.gameObject.tag == "Destructibles") {
           attack.GrassDestroy(coll.gameObject);
       }
    }
}
