/*
 * Shakes the camera in two ways. BeginShake runs a short jitter for duration seconds, handled in
 * Update. UltimateShake moves the camera once per call and pins z at -10. Update also calls
 * UltimateShake every frame while ultimateShakeNow is true.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public bool shakeNow;
    private float timer;

    [Header("Boulder and ultimate shake")]
    public float ultimateShakeAmt;
    public bool ultimateShakeNow;

    [Header("Basic attack shake")]
    public float normalShakeValue = 0.5f;
    public float duration = 0.2f;

    void Update()
    {
        if (shakeNow)
        {
            timer += Time.deltaTime;

            if (timer <= duration)
                transform.position += Random.insideUnitSphere * normalShakeValue * Time.deltaTime;
            else if (timer >= duration)
            {
                timer = 0;
                shakeNow = false;
            }
        }
        if (ultimateShakeNow)
            UltimateShake();
    }
    public void BeginShake()
    {
        shakeNow = true;
        timer = 0;
    }
    public void UltimateShake()
    {
        Vector2 rndPt = Random.insideUnitCircle * ultimateShakeAmt * Time.deltaTime;
        // z is forced to -10 whatever it was before.
        transform.position = new Vector3(transform.position.x + rndPt.x, transform.position.y + rndPt.y, -10);
    }
}
