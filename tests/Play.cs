using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's and the player's part for the tests.
static class Play
{
    // A clean engine with the level built as the start builds it, woken and one frame run.
    public static Level Start(bool withSlime = true, System.Action<Level> setup = null)
    {
        Engine.Reset();
        CameraFollow.isPanning = false;
        Attack.isSpinning = false;
        Obstacle.playFallAnim = false;
        PauseMenuController.isPaused = false;
        Level level = Level.Build();
        if (!withSlime) level.slime.SetActive(false);
        setup?.Invoke(level);
        Engine.Step();
        return level;
    }

    public static void Click(int button = 0)
    {
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
    }

    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    // Keeps the mouse over a point of the world while the camera moves.
    public static void Aim(Vector3 world, int frames = 6)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.mousePosition = Level.ScreenPoint(world);
            Engine.Step();
        }
    }

    // Every active object of that name.
    public static List<GameObject> All(string name)
    {
        List<GameObject> found = new List<GameObject>();
        for (GameObject o; (o = GameObject.Find(name)) != null; o.name = "counted") found.Add(o);
        foreach (GameObject o in found) o.name = name;
        return found;
    }

    public static int Count(string name) => All(name).Count;
}
