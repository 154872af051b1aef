/*
 * Tests the game's world objects: door buttons, a multi-switch door, an in-order button puzzle, a
 * pit, a rolling boulder, the tutorial, pop-up hints, fading sprites, clouds and camera shake.
 * Each test builds its own level through Play.Start and the Level helpers, adds the objects it
 * needs, and then advances simulated time with Engine.Step and Engine.Run. The durations passed to
 * Engine.Run, together with the assertions after them, fix the expected lengths of pans,
 * animations and fades. Several checks read static state such as CameraFollow.isPanning, the
 * InOrderPuzzle flags and Obstacle.playFallAnim, so a test's expectations depend on Play.Start
 * beginning from a fresh level.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    // Steps the player onto a button for the one physics step that presses it, then off again.
    static void StepOn(Level l, Component button)
    {
        // The loop stops as soon as the player's collider turns off, which the door test shows
        // happens while a pan runs. The cap of ten steps ends the loop even when the press never
        // fires.
        BoxCollider2D body = l.player.GetComponent<BoxCollider2D>();
        l.player.transform.position = button.transform.position;
        for (int i = 0; i < 10 && body.enabled; i++) Engine.Step();
        // Moving the player well away from the buttons and running 0.1 s leaves it off the plate
        // before the next StepOn.
        l.player.transform.position = new Vector3(-3, -3, 0);
        Engine.Run(0.1f);
    }

    [Fact]
    public void DoorButtonPansToTheDoorOpensItAndPansBack()
    {
        Level l = Play.Start(withSlime: false);
        PanToObject door = l.AddPanTarget("Door", "Door", 5, 0);
        ButtonTrigger button = l.AddButton("Button", 0, 0, door.gameObject);
        // The button sits at the origin and the player is not moved, so the pan is expected to
        // have begun within 0.05 s.
        Engine.Run(0.05f);
        Assert.True(CameraFollow.isPanning && door.isPanning);
        Assert.False(l.player.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(button.GetComponent<CircleCollider2D>());
        // The comparison casts to Vector2, so only x and y must match the door's (5, 0), and the
        // camera's z is ignored.
        Engine.Run(2);
        Assert.True((Vector2)l.mainCamera.transform.position == new Vector2(5, 0));
        Assert.True(door.GetComponent<Animator>().enabled);
        // The door's collider is expected gone about 3.25 s after the start, and the pan is over
        // with the player's collider back by about 4.45 s.
        Engine.Run(1.2f);
        Assert.Null(door.GetComponent<BoxCollider2D>());
        Engine.Run(1.2f);
        Assert.False(CameraFollow.isPanning || door.isPanning);
        Assert.True(l.player.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void MultiSwitchOpensItsDoorWhenEverySwitchHasReported()
    {
        Level l = Play.Start(withSlime: false);
        PanToObject door = l.AddPanTarget("Door", "Door", 0, 5);
        PanToObject first = l.AddPanTarget("Switch 1", "MultiSwitch", 3, 0);
        PanToObject second = l.AddPanTarget("Switch 2", "MultiSwitch", -3, 0);
        // The door's check lists both switches, and each switch names the door as its extraTarget,
        // so the switches report to the door.
        MultiObjectCheck check = door.gameObject.AddComponent<MultiObjectCheck>();
        check.targetObjectArray = new[] { first.gameObject, second.gameObject };
        first.extraTarget = second.extraTarget = door.gameObject;
        ButtonTrigger firstButton = l.AddButton("Button 1", 1, -2, first.gameObject);
        ButtonTrigger secondButton = l.AddButton("Button 2", -1, -2, second.gameObject);

        StepOn(l, firstButton);
        Engine.Run(5);
        // With only one switch reported, the counter reads 1, no pan runs and the door keeps its
        // collider.
        Assert.Equal(1, check.counter);
        Assert.False(CameraFollow.isPanning);
        Assert.NotNull(door.GetComponent<BoxCollider2D>());
        StepOn(l, secondButton);
        Engine.Run(3);
        Assert.True(check.targetReached);
        Assert.True(door.isPanning);
        Engine.Run(5);
        Assert.Null(door.GetComponent<BoxCollider2D>());
        Assert.False(CameraFollow.isPanning);
    }

    [Fact]
    public void InOrderPuzzleCompletesInOrderResetsOnAWrongPressStartsAfreshWhenPlayedAgainAndOtherButtonsHideTheirTarget()
    {
        Level l = Play.Start(withSlime: false);
        l.AddPuzzle(0, 5);
        var steps = InOrderPuzzle.buttonObjects;
        ButtonTrigger[] buttons = new ButtonTrigger[3];
        // The plates sit at x = 0, 2 and 4 on y = -3, each targeting the puzzle step with the same
        // index.
        for (int i = 0; i < 3; i++) buttons[i] = l.AddButton("Plate " + i, 2 * i, -3, steps[i]);
        Engine.Step();
        GameObject bush = Level.Make("Bush");
        // A plate whose target is not a puzzle step simply deactivates that target.
        StepOn(l, l.AddButton("Plate 4", 6, -3, bush));
        Assert.False(bush.activeSelf);

        StepOn(l, buttons[0]);
        Assert.True(InOrderPuzzle.firstCheck);
        Assert.False(steps[0].GetComponent<Collider2D>().enabled);
        // Pressing step 2 out of order clears firstCheck and re-enables step 0's collider, which
        // resets the puzzle.
        StepOn(l, buttons[2]);
        Assert.False(InOrderPuzzle.firstCheck);
        Assert.True(steps[0].GetComponent<Collider2D>().enabled);

        foreach (ButtonTrigger button in buttons) StepOn(l, button);
        Assert.True(InOrderPuzzle.thirdCheck);
        // Completing the sequence sets thirdCheck without starting a pan; the pan only starts on
        // the next press, made here on plate 1.
        Assert.False(CameraFollow.isPanning);
        StepOn(l, buttons[1]);
        Assert.True(CameraFollow.isPanning);
        Assert.True(steps[1].GetComponent<PanToObject>().isPanning);

        // The level played again starts the puzzle afresh.
        l = Play.Start(withSlime: false);
        l.AddPuzzle(0, 5);
        // The count stays at 3 after a second AddPuzzle instead of growing to 6.
        Assert.Equal(3, steps.Count);
        Assert.False(InOrderPuzzle.firstCheck || InOrderPuzzle.secondCheck || InOrderPuzzle.thirdCheck);
        StepOn(l, l.AddButton("Plate 0", 0, -3, steps[0]));
        Assert.True(InOrderPuzzle.firstCheck);
        Assert.False(steps[0].GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void ADashCrossesAPitButAWalkFallsInLosesAHeartAndIsPutBackWhereItStood()
    {
        Level l = Play.Start(withSlime: false);
        GameObject pit = l.AddArea("Pit", null, -0.6f, -3, 0.5f, 1);
        pit.AddComponent<Obstacle>().fallLayer = "Fall";
        // The dash's invulnerable part carries the player over the pit.
        l.player.transform.position = new Vector3(-1.2f, -3, 0);
        Play.Aim(new Vector3(3, -3, 0));
        Play.Press(KeyCode.Space);
        Engine.Run(1);
        Assert.False(Obstacle.playFallAnim);
        Assert.True(l.player.transform.position.x > 0);

        // A walk straight down saves its positions as it goes.
        l.player.transform.position = new Vector3(-0.6f, 3, 0);
        Input.SetAxisRaw("Vertical", -1);
        // Up to 300 steps are taken until the fall flag rises, so a walk that never falls ends the
        // loop instead of hanging.
        for (int i = 0; i < 300 && !Obstacle.playFallAnim; i++) Engine.Step();
        Input.SetAxisRaw("Vertical", 0);
        Animator anim = l.player.GetComponent<Animator>();
        // A fall sets animator layer 2 to full weight, zeroes layer 0, and moves the shadow to the
        // "Fall" sorting layer. At this moment health still reads 5 and movement is off.
        Assert.Equal(1, anim.GetLayerWeight(2));
        Assert.Equal(0, anim.GetLayerWeight(0));
        Assert.Equal("Fall", GameObject.Find("PlayerShadows").GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(5, l.stats.health);
        Assert.False(l.movement.enabled);
        Engine.Run(0.75f);
        Vector2 back = l.player.transform.position;
        // The player is put back on one of the first two saved positions. Every saved position
        // must have y between -2.1 and 0, so all of them lie on the walk's path before the pit.
        Assert.True(back == l.movement.oldPositions[0] || back == l.movement.oldPositions[1]);
        Assert.All(l.movement.oldPositions, saved => Assert.InRange(saved.y, -2.1f, 0));
        Assert.Equal(1, anim.GetLayerWeight(0));
        Assert.False(l.movement.enabled);
        Engine.Run(0.8f);
        // Control and the collider return 0.8 s after the player is put back, not at the same
        // moment.
        Assert.True(l.movement.enabled);
        Assert.True(l.player.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void BoulderRollsPushesThePlayerAndStartsAgainAfterTheEndZone()
    {
        Level l = Play.Start(withSlime: false);
        l.AddArea("EndZone", null, 4, 1, 1, 1);
        GameObject boulder = Level.Make("Boulder", null, null, -2, 1);
        boulder.SetActive(false);
        boulder.AddComponent<Rigidbody2D>();
        boulder.AddComponent<CircleCollider2D>();
        Transform sprite = Level.Make("Boulder Sprite", boulder.transform).transform;
        sprite.gameObject.AddComponent<SpriteRenderer>();
        BoulderController roll = boulder.AddComponent<BoulderController>();
        roll.spawnPos = Level.Make("Boulder Spawn", null, null, -2, 1).transform;
        roll.speed = 2;
        roll.rotationspeed = 90;
        boulder.SetActive(true);
        l.player.transform.position = new Vector3(0, -2, 0);
        l.mainCamera.transform.position = new Vector3(0, 0, -5);
        Engine.Run(0.5f);
        // Moving at speed 2 for 0.5 s from x = -2 gives about x = -1, which is checked to one
        // decimal place.
        Assert.Equal(-1, boulder.transform.position.x, 1);
        // A 0.5 s turn at 90 per second in the clockwise direction gives 360 − 45 = 315, which is
        // consistent with the check that z is above 300.
        Assert.True(sprite.eulerAngles.z > 300);
        // During the run the camera's z changes from the -5 set above to -10.
        Assert.Equal(-10, l.mainCamera.transform.position.z);
        Assert.Equal("Enemies", sprite.GetComponent<SpriteRenderer>().sortingLayerName);

        // With the player moved from (0, -2) to (10, 1), the sprite's sorting layer changes from
        // "Enemies" to "HigherDebris".
        l.player.transform.position = new Vector3(10, 1, 0);
        Engine.Step();
        Assert.Equal("HigherDebris", sprite.GetComponent<SpriteRenderer>().sortingLayerName);
        l.player.transform.position = new Vector3(boulder.transform.position.x, 0.6f, 0);
        Engine.Run(0.05f);
        // A player placed just above the boulder must gain a downward velocity, so the boulder
        // pushes it.
        Assert.True(l.player.GetComponent<Rigidbody2D>().velocity.y < 0);
        l.player.transform.position = new Vector3(0, -10, 0);
        Engine.Run(2.5f);
        float stopped = boulder.transform.position.x;
        // After the player is moved aside, the boulder stops between x = 3 and 4, short of the end
        // zone at x = 4. It stays still for 2 s and then restarts between x = -2 and 0, near its
        // spawn at x = -2.
        Assert.InRange(stopped, 3, 4);
        Engine.Run(2);
        Assert.Equal(stopped, boulder.transform.position.x);
        Engine.Run(0.7f);
        Assert.InRange(boulder.transform.position.x, -2, 0);
    }

    [Fact]
    public void TutorialOpensStepByStepAndPansToTheNextArea()
    {
        Level l = Play.Start();
        l.slime.transform.position = new Vector3(0, 20, 0);
        Input.mousePosition = new Vector3(960, 540, 0);
        GameObject flower = Level.Make("RapidShooter");
        GameObject firstObjects = Level.Make("Instructions 2");
        firstObjects.SetActive(false);
        Enemy shown = l.AddEnemy<Enemy>("BasicShooter", 5, 20);
        GameObject nextArea = Level.Make("Next Area", null, null, 0, 3);
        nextArea.SetActive(false);
        GameObject fallingArea = Level.Make("Falling Area");
        PopUpWords popUp = Level.Make("Pop Up").AddComponent<PopUpWords>();
        TutorialTrigger tutorial = Level.Make("Tutorial").AddComponent<TutorialTrigger>();
        tutorial.slime = l.slime;
        tutorial.flower = flower;
        tutorial.fallingArea = fallingArea;
        tutorial.objectsToActivate = new[] { firstObjects, shown.gameObject };
        tutorial.objectsToActivate2 = nextArea;
        tutorial.manaOrbs = l.manaOrb;
        tutorial.dashText = l.Prefab("Dash");
        tutorial.dashText.AddComponent<SpriteRenderer>();
        tutorial.dashText.AddComponent<FadeToWhite>();
        tutorial.triggerEvent = popUp.gameObject;
        Engine.Step();

        // Deactivating the slime completes the first stage: the first objects appear, the pop-up's
        // task is marked done, and five mana orbs exist by 0.95 s.
        l.slime.SetActive(false);
        Engine.Step();
        Assert.True(firstObjects.activeSelf);
        Assert.True(popUp.completeTask);
        Engine.Run(0.95f);
        Assert.Equal(5, Play.Count("Mana Orb(Clone)"));

        // Deactivating the flower completes the next stage: the next area shows, the falling area
        // and the first objects hide, and exactly one Dash clone appears.
        flower.SetActive(false);
        Engine.Run(0.5f);
        Assert.True(nextArea.activeSelf);
        Assert.False(fallingArea.activeSelf || firstObjects.activeSelf);
        Assert.Equal(1, Play.Count("Dash(Clone)"));
        // The first stage stays hidden: it is not woken again, which would refill this health.
        shown._currentHealth = 1;
        Engine.Step();
        Assert.Equal(1, shown._currentHealth);
        Vector3 view = new Vector3(0, 4.5f, -10);
        // Up to 600 steps are taken for the camera to reach (0, 4.5, -10). Camera follow stays off
        // while it gets there and is on again 0.6 s later.
        for (int i = 0; i < 600 && l.mainCamera.transform.position != view; i++) Engine.Step();
        Assert.True(l.mainCamera.transform.position == view);
        Assert.False(l.cameraFollow.enabled);
        Engine.Run(0.6f);
        Assert.True(l.cameraFollow.enabled);
    }

    [Fact]
    public void PopUpShowsItsHintOnceThenFadesItWhenTheTaskIsDone()
    {
        Level l = Play.Start(withSlime: false);
        GameObject hint = l.Prefab("Hint");
        hint.AddComponent<SpriteRenderer>();
        FadeToWhite fadeIn = hint.AddComponent<FadeToWhite>();
        fadeIn.alphaValue = 0;
        fadeIn.rateOverTime = -1;
        PopUpWords popUp = l.AddArea("Pop Up", null, 0, 0, 1, 1).AddComponent<PopUpWords>();
        popUp.textImage = hint;
        // The player enters the area, leaves to x = 5 and re-enters, yet only one Hint clone
        // exists, so re-entering does not show the hint again.
        Engine.Run(0.05f);
        l.player.transform.position = new Vector3(5, 0, 0);
        Engine.Run(0.05f);
        l.player.transform.position = new Vector3(0, 0, 0);
        Engine.Run(0.05f);
        Assert.Equal(1, Play.Count("Hint(Clone)"));
        Engine.Run(3);
        Assert.NotNull(l.ui.GetComponent<PlayerStatFill>());
        Assert.NotNull(popUp.GetComponent<PopUpWords>());
        popUp.completeTask = true;
        // After the task is marked done, the PopUpWords component survives 1.4 s but is gone by
        // 2.1 s. The hint clone is gone one second after that.
        Engine.Run(1.4f);
        Assert.NotNull(popUp.GetComponent<PopUpWords>());
        Engine.Run(0.7f);
        Assert.Null(popUp.GetComponent<PopUpWords>());
        Engine.Run(1);
        Assert.Equal(0, Play.Count("Hint(Clone)"));
    }

    [Fact]
    public void FadeToWhiteFadesAndDestroysUnlessHeldConstant()
    {
        Play.Start(withSlime: false);
        GameObject fading = Level.Make("Fading");
        SpriteRenderer sprite = fading.AddComponent<SpriteRenderer>();
        fading.AddComponent<FadeToWhite>();
        GameObject held = Level.Make("Held");
        FadeToWhite hold = held.AddComponent<FadeToWhite>();
        held.AddComponent<SpriteRenderer>();
        hold.constantAlpha = true;
        hold.alphaValue = 0.5f;
        Engine.Run(0.1f);
        // A SpriteRenderer starts white with alpha 1, so in 0.1 s the alpha has dropped 0.4 and
        // the red 0.3.
        Assert.Equal(0.6f, sprite.color.a, 2);
        Assert.Equal(0.7f, sprite.color.r, 2);
        Engine.Run(0.2f);
        // Unity's overloaded == makes a destroyed GameObject compare equal to null, so this checks
        // that the fading object was destroyed by 0.3 s.
        Assert.True(fading == null);
        Engine.Run(1);
        // With constantAlpha set, the alpha stays at 0.5 and the object survives the full 1.3 s.
        Assert.Equal(0.5f, held.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void CloudsDriftAndWrapAndTheCameraShakes()
    {
        Level l = Play.Start(withSlime: false);
        GameObject cloud = Level.Make("Cloud", null, null, -3.5f, 2);
        cloud.AddComponent<CloudMovement>().movementSpeed = 1;
        Engine.Run(0.25f);
        // The cloud starts at x = -3.5 and drifts left; by 0.55 s it has wrapped to between x =
        // 3.5 and 4.
        Assert.InRange(cloud.transform.position.x, -3.8f, -3.7f);
        Engine.Run(0.3f);
        Assert.InRange(cloud.transform.position.x, 3.5f, 4);

        l.cameraShake.BeginShake();
        Assert.True(l.cameraShake.shakeNow);
        Engine.Run(0.25f);
        // The shake flag clears on its own within 0.25 s.
        Assert.False(l.cameraShake.shakeNow);
        l.mainCamera.transform.position = new Vector3(0, 0, -3);
        l.cameraShake.UltimateShake();
        // UltimateShake sets the camera's z to -10 at once, without any simulation step.
        Assert.Equal(-10, l.mainCamera.transform.position.z);
    }
}
