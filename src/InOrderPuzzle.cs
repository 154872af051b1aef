/*
 * Tracks a three-step button sequence in static state shared by all callers. The first three
 * children of this object, in hierarchy order, are the expected targets, and CorrectOrder advances
 * or resets three flags as targets are reported by name. A matched step disables that button's
 * collider, while a wrong one re-enables the earlier buttons and clears their flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class InOrderPuzzle : MonoBehaviour
{
    /// <summary>
    /// Cleared in Awake with the three flags, so reloading the scene starts the puzzle afresh.
    /// </summary>
    public static List<GameObject> buttonObjects = new List<GameObject>();
    public static bool firstCheck;
    public static bool secondCheck;
    public static bool thirdCheck = false;

    private void Awake()
    {
        buttonObjects.Clear();
        firstCheck = secondCheck = thirdCheck = false;
        foreach (Transform child in transform)
        {
            buttonObjects.Add(child.gameObject);
        }
    }

    public static bool CorrectOrder(GameObject solutionObject)
    {
        // The call that sets a flag still returns false. With children A, B and C, reporting A, B
        // and C sets all three flags, and only a call made after that returns true.
        if (firstCheck == false)
        {
            if (solutionObject.name == buttonObjects[0].name)
            {
                firstCheck = true;
                buttonObjects[0].GetComponent<Collider2D>().enabled = false;
            }

            return false;
        }

        if (secondCheck == false)
        {
            if (solutionObject.name == buttonObjects[1].name)
            {
                secondCheck = true;
                buttonObjects[1].GetComponent<Collider2D>().enabled = false;
            }
            else
            {
                // A wrong target at step one changes nothing; at step two only the first step is
                // undone.
                firstCheck = false;
                buttonObjects[0].GetComponent<Collider2D>().enabled = true;
            }

            return false;
        }

        if (thirdCheck == false)
        {
            if (solutionObject.name == buttonObjects[2].name)
            {
                thirdCheck = true;
                buttonObjects[2].GetComponent<Collider2D>().enabled = false;
            }
            else
            {
                firstCheck = false;
                secondCheck = false;
                buttonObjects[0].GetComponent<Collider2D>().enabled = true;
                buttonObjects[1].GetComponent<Collider2D>().enabled = true;
            }

            return false;
        }

        return true;
    }
}
