/*
 * Static player limits shared by every Rules instance and other code; setters clamp input before
 * storing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rules : MonoBehaviour {

    


    // - - - - - - - - - - - - - - - - - -PLAYER - - - - - - - - - - - - - - - - -

    // Auslagerung: Var's
    public static int MAX_PLAYER_HEALTH
    {
        get
        {
            return maxPlayerHealth;
        }
        set
        {
            // Example: setting 25 stores 18, and -3 stores 0.
            maxPlayerHealth = Mathf.Clamp(value, 0, 18);
        }
    }

    public static int MAX_PLAYER_MANA
    {
        get
        {
            return maxPlayerMana;
        }
        set
        {
            // Example: setting 400 stores 350.
            maxPlayerMana = Mathf.Clamp(value, 0, 350);
        }
    }

    static int maxPlayerHealth;
    static int maxPlayerMana;
    
    


  

}
