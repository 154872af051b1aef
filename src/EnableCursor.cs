using UnityEngine;

public class EnableCursor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shows the cursor once, on scene start.
        Cursor.visible = true;   
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
