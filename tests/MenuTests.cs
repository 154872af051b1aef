/*
 * Checks the main menu's pages, scene changes and quitting, and the in-game pause menu. MainMenu
 * rebuilds the menu scene from scratch for each use. The tests call the button methods directly or
 * press Escape with Play.Press, stepping frames between actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    // The "MainMenu" scene as the start loads it.
    static MainMenuController MainMenu()
    {
        // LoadScene takes effect on the next step, which empties the scene before the menu is
        // built. The cursor is hidden before the menu's first frame, so the test can see the menu
        // show it.
        Engine.Reset();
        PauseMenuController.isPaused = false;
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        MainMenuController menu = Level.BuildMainMenu();
        Cursor.visible = false;
        Engine.Step();
        return menu;
    }

    [Fact]
    public void MainMenuPagesCreditsPlayWithoutDelayAndExit()
    {
        MainMenuController menu = MainMenu();
        Assert.True(Cursor.visible);
        GameObject[] pages = menu.howToPlayScreen;
        menu.HowToPlayButton();
        Engine.Step();
        Assert.False(menu.mainMenuScreen.activeSelf);
        Assert.True(pages[0].activeSelf);
        menu.HowToNextPageButton();
        Assert.True(pages[1].activeSelf && !pages[0].activeSelf);
        menu.HowToBackPageButton();
        Assert.True(pages[0].activeSelf && !pages[1].activeSelf);
        menu.HowToNextPageButton();
        // Escape from the second page closes both how-to pages and reopens the main screen.
        Play.Press(KeyCode.Escape);
        Assert.True(menu.mainMenuScreen.activeSelf);
        Assert.False(pages[0].activeSelf || pages[1].activeSelf);

        Engine.Step();
        menu.CreditsButton();
        Engine.Step();
        Assert.True(menu.creditsScreen.activeSelf);
        menu.BackButton();
        Engine.Step();
        Assert.False(menu.creditsScreen.activeSelf);
        Assert.True(menu.mainMenuScreen.activeSelf);

        menu = MainMenu();
        menu.ChangeSceneButtonNoDelay("Level 1");
        Engine.Run(0.05f);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);

        menu = MainMenu();
        menu.ExitAppButton();
        // After ExitAppButton, Engine.Run is expected to return 0.
        Assert.Equal(0, Engine.Run(1));
    }

    [Fact]
    public void PlayFadesTheTransitionInThenLoadsTheLevel()
    {
        MainMenuController menu = MainMenu();
        SpriteRenderer transition = GameObject.Find("TransitionScreen 1").GetComponent<SpriteRenderer>();
        // The transition starts clear. After the click it is 0.3 to 0.7 opaque at 1 s and fully
        // opaque at 2.9 s with the scene unchanged, and Level 1 is active by 3.1 s.
        Engine.Run(1);
        Assert.Equal(0, transition.color.a);
        menu.ChangeSceneButton("Level 1");
        Assert.False(menu.mainMenuScreen.activeSelf);
        Engine.Run(1);
        Assert.InRange(transition.color.a, 0.3f, 0.7f);
        Engine.Run(1.9f);
        Assert.True(transition.color.a >= 1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapePausesAndResumesAndLeavesAHowToPlayPageForThePauseScreen()
    {
        Level l = Play.Start(withSlime: false);
        Play.Press(KeyCode.Escape);
        Assert.True(PauseMenuController.isPaused);
        Assert.Equal(0, Time.timeScale);
        Assert.False(l.ui.activeSelf);
        Assert.False(l.movement.enabled);
        Assert.True(l.pauseMenu.pauseScreen.activeSelf);

        // Play.Press holds the key for one frame only, so this step leaves a frame with Escape up
        // before the next press.
        Engine.Step();
        l.pauseMenu.HowToPlayButton();
        Engine.Step();
        Assert.True(l.pauseMenu.howToPlayScreen[0].activeSelf);
        // Escape on a pause how-to page returns to the pause screen and keeps the game paused. The
        // next Escape resumes, restoring timeScale 1, the HUD and movement.
        Play.Press(KeyCode.Escape);
        Assert.True(PauseMenuController.isPaused);
        Assert.True(l.pauseMenu.pauseScreen.activeSelf);
        Assert.False(l.pauseMenu.howToPlayScreen[0].activeSelf);

        Engine.Step();
        Play.Press(KeyCode.Escape);
        Assert.False(PauseMenuController.isPaused);
        Assert.Equal(1, Time.timeScale);
        Assert.True(l.ui.activeSelf);
        Assert.True(l.movement.enabled);
        Assert.False(l.pauseMenu.pauseScreen.activeSelf);
    }
}
