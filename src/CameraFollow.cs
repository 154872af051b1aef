using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Centres the camera halfway between the player and the cursor, limits it to offSet around the
/// player, and then to the room bounds.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static bool isPanning = false;
    private Transform charTransform, cameraTrans;
    private float xMin, xMax, yMin, yMax;
    public float distanceFromPlayer;
    public float smooth = 1f;
    public Vector2 offSet = Vector2.zero;
    public Vector2 xRoomLimits = Vector2.zero;
    public Vector2 yRoomLimits = Vector2.zero;

    //Awake is called before the first frame
    void Awake()
    {
        charTransform = GameObject.Find("Player").transform;
        cameraTrans = this.transform;
    }

    void FixedUpdate()
    {
        //Calculations that determine if the player is offscreen or onscreen
        xMin = charTransform.position.x - offSet.x;
        xMax = charTransform.position.x + offSet.x;
        yMin = charTransform.position.y - offSet.y;
        yMax = charTransform.position.y + offSet.y;
        distanceFromPlayer = Vector2.Distance(cameraTrans.position, charTransform.position);
    }

    void LateUpdate()
    {
        if (isPanning) return;

        // Example: player at x=4 and cursor at x=10 give 7; with offSet.x=2 this is clamped to 6.
        float x = Mathf.Clamp(((charTransform.position.x + CursorFollow.mousePos.x) / 2), xMin, xMax);
        float y = Mathf.Clamp(((charTransform.position.y + CursorFollow.mousePos.y) / 2), yMin, yMax);

        //Check if exceeds room limits
        DontExceedBorders(ref x, ref y);

        Vector3 pos = new Vector3(x, y, cameraTrans.position.z);

        //Snaps to player faster if too far away
        if (distanceFromPlayer > 2)
            smooth = 10;

        //Moves towards position
        cameraTrans.position = Vector3.MoveTowards(cameraTrans.position, pos, smooth * Time.deltaTime);

    }
    /// <summary>
    /// Each limit vector holds a minimum in x and a maximum in y. The minimum is applied last, so
    /// it wins if the two are reversed.
    /// </summary>
    void DontExceedBorders(ref float xPos, ref float yPos)
    {
        //Checks if camera supposed to be exceeding certain X and Y levels
        if (xPos > xRoomLimits.y)
            xPos = xRoomLimits.y;
        if (xPos < xRoomLimits.x)
            xPos = xRoomLimits.x;

        if (yPos > yRoomLimits.y)
            yPos = yRoomLimits.y;
        if (yPos < yRoomLimits.x)
            yPos = yRoomLimits.x;
    }
}
