using UnityEngine;

public class FadeToWhite : MonoBehaviour
{
    SpriteRenderer spriteValues;
    public bool constantAlpha = false;
    public float alphaValue = 1f;
    public float finalColor = 0.7f;
    public float rateOverTime = 4f;

    // Start is called before the first frame update
    void Start()
    {
        spriteValues = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!constantAlpha)
        {
            // Fades faster at larger rateOverTime; e.g. at 4 it fades from 1 to 0 in 0.25 s.
            alphaValue -= rateOverTime * Time.deltaTime;
            spriteValues.color = new Color(finalColor, finalColor, finalColor, alphaValue);

            if (alphaValue <= 0)
            {
                // Destroys the whole object once transparent, not just this component.
                Destroy(gameObject);
            }
        }
        else
        {
            spriteValues.color = new Color(1, 1, 1, alphaValue);
        }
        //Make sure it doesnt fade inifinitely
        if(alphaValue >= 1 && gameObject.name != "SECRET")
        {
            alphaValue = 1;
        }
        //Make the last instruction fade faster
        if(gameObject.name == "Instructions 4" || gameObject.name == "Instructions 5")
        {
             if(alphaValue >= 1)
             {
                 // Once these objects reach full alpha, later fading uses rate 1.
                 rateOverTime = 1;
             }
        }
    }
}
