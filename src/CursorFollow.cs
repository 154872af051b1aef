using UnityEngine;

public class CursorFollow : MonoBehaviour
{

    /// <summary>
    /// The static positions are shared by every script that reads CursorFollow.offSetPos.
    /// </summary>
    private Transform playerTrans;                               // InGame Character
    public GameObject crossHair;                           // The cross hair object
    public Transform crossTrans;
    public static Vector2 mousePos;                            
    public static Vector2 offSetPos;

    // Moves the cross hair towards mouse position and tracks its offset from the player
    void Start()
    {
        playerTrans = GameObject.FindWithTag("Player").transform;

        // Setting the starting position for the cross hair transform (Not the crosshair itself)
        crossTrans = crossHair.transform;

        // Hides default cursor
        Cursor.visible = false;
    }

    void Update()
    {
        // Mouse position is just where the mouse is on the screen
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Cross hair moves towards the mouse position with a smooth
        // (Increase 1 to make it faster towards mouse position and vice versa)
        crossTrans.position = Vector3.Lerp(crossTrans.position, mousePos, 1);

        // Calculates where the crossHair is on its orbit around the player
        offSetPos = new Vector2(crossTrans.position.x - playerTrans.position.x, crossTrans.position.y - playerTrans.position.y);
    }
}
