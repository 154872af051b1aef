// The start: does the host's part of playing the game. It loads the "MainMenu" scene, presses Play as the
// menu button would, builds the level once its scene is loaded, and plays it with scripted input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const string LevelName = "Level 1";
    static Level level;

    static void Main()
    {
        Engine.Reset();
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        MainMenuController menu = Level.BuildMainMenu();
        Engine.Step();
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}: menu shown, cursor visible {Cursor.visible}");
        menu.ChangeSceneButton(LevelName);
        while (SceneManager.GetActiveScene().name != LevelName) Engine.Step();
        level = Level.Build();
        Engine.Step();
        Report("level loaded");

        // Walk toward the slime.
        Input.SetAxisRaw("Horizontal", 1);
        Engine.Run(0.5f);
        Input.SetAxisRaw("Horizontal", 0);
        Report("walked right");

        // Aim at the slime and swing until it dies.
        for (int swing = 1; swing <= 30 && level.slime.activeSelf; swing++)
        {
            Input.mousePosition = Level.ScreenPoint(level.slime.transform.position);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMouseButton(0, false);
            Engine.Run(0.9f);
            Report($"swing {swing}, facing {Attack.direction}");
        }

        // The mana orbs fly to the player once their delay is over.
        Engine.Run(2f);
        Report("orbs collected");
    }

    static float ManaBar() => level.hud.manaBarList[0].transform.Find("Mana Bar Normal").GetComponent<UnityEngine.UI.Image>().fillAmount;

    static void Report(string what)
    {
        Entities slime = level.slime.GetComponent<Entities>();
        Console.WriteLine($"{SceneManager.GetActiveScene().name} | {what}: player {(Vector2)level.player.transform.position}, " +
            $"hearts {level.hud.heartsList.Count}, mana {level.stats.mana} (first bar {ManaBar():F2} full), " +
            $"slime health {slime._currentHealth} state {level.slime.GetComponent<Animator>().GetInteger("State")} active {level.slime.activeSelf}, " +
            $"mana orb left {GameObject.Find("Mana Orb(Clone)") != null}");
    }
}
