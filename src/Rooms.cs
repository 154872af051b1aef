using UnityEngine;

/// <summary>
/// Plain data holder, not a component. The ranges are stored as given, with no check that x is
/// below y.
/// </summary>
public class Rooms
{
    public bool HasEntered; // A boolean to check if room has been entered
    public Vector2 xRange = Vector2.zero; // Stores the rooms X range
    public Vector2 yRange = Vector2.zero; // Stores the rooms Y range for XP spreading

    public Rooms(Vector2 XRange, Vector2 YRange, bool hasEntered) // Constructor
    {
        xRange = XRange;
        yRange = YRange;
        HasEntered = hasEntered;
    }
}
