// The game's scenes built in code, as Unity's scene files would hold them (those files, the prefabs and the
// art are not part of this project): the "MainMenu" scene and the level. Prefabs sit under an inactive
// root, so they never run; clips are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build makes the scene's fixed part and keeps a reference to each piece in these fields. The Add
/// methods then place more enemies, walls, puzzles and the boss arena, and they read prefabs and
/// the canvas, so they need Build to have run. Inside Build the order is fixed: prefabs come first,
/// since later steps hand them out.
/// </summary>
public class Level
{
    public GameObject prefabs, player, sword, mainCamera, gameManager, canvas, ui, crossHair, pauseMenuObject, slime;
    /// <summary>
    /// Every one of these is a prefab under the inactive Prefabs root, set in BuildPrefabs.
    /// </summary>
    public GameObject bullet, manaOrb, upgradeOrb, heartDrop, hitEffect, spawnRift, transitionScreen, heart, smallSlash, mediumSlash, bigSlash;
    public MovementNAnimation movement;
    public Attack attack;
    public PlayerStats stats;
    public GameOver gameOver;
    public PlayerStatFill hud;
    public CameraFollow cameraFollow;
    public CameraShake cameraShake;
    public EnemySpawner spawner;
    public Respawn respawn;
    public SoundsList sounds;
    public HealthBarTester tester;
    public PauseMenuController pauseMenu;
    /// <summary>
    /// The boss fields below stay null until AddBoss runs; Build fills every field above them.
    /// </summary>
    public Boss1 boss;
    public GameObject bossUI;
    public EnterBoss bossEntrance;
    public StunCollider[] lasers;

    /// <summary>
    /// Each call makes a fresh clip, so two calls with one name give two distinct objects that
    /// share only that name.
    /// </summary>
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The three clips come in a fixed order: Clips("Slime") gives "Slime Hurt", "Slime Death" and
    /// "Slime Shoot" at indexes 0, 1 and 2.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { Clip(name + " Hurt"), Clip(name + " Death"), Clip(name + " Shoot") };

    /// <summary>
    /// Makes an active object. With a parent, x and y become the local offset from that parent,
    /// because SetParent gets worldPositionStays false: Make("A", p, null, 20, 10) sits 20 right of
    /// p and 10 above it, wherever p is. Unity wakes a component on an active object as soon as it
    /// is added, so callers that must set fields before Awake deactivate the object first.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A clone is named after its prefab with "(Clone)" appended, and Program looks for "Mana
    /// Orb(Clone)", so other code reads the names given here.
    /// </summary>
    public GameObject Prefab(string name, string tag = null) => Make(name, prefabs.transform, tag);

    // A screen point (as Input.mousePosition takes it) over a point of the world, for the main camera.
    public static Vector3 ScreenPoint(Vector3 world)
    {
        // Inverts the stub camera's ScreenToWorldPoint. Half the view is 5 units tall and 5 × 1920
        // / 1080 ≈ 8.89 units wide, mapped onto 540 and 960 pixels around the screen centre (960,
        // 540). A point 2.5 units right of the camera and level with it gives x = 2.5 / 8.89 × 960
        // + 960 = 1230 and y = 540. Camera.main is null until BuildPlayer has made the MainCamera
        // object.
        Vector3 cam = Camera.main.transform.position;
        return new Vector3((world.x - cam.x) / (5f * 1920f / 1080f) * 960f + 960f, (world.y - cam.y) / 5f * 540f + 540f, 0);
    }

    /// <summary>
    /// Call this only once the level's scene has finished loading: the Engine clears every object
    /// when a pending scene load completes at the end of a Step.
    /// </summary>
    public static Level Build()
    {
        Level l = new Level();
        // The root must be inactive before the first Prefab call; a component added while it was
        // active would wake at once.
        l.prefabs = new GameObject("Prefabs");
        l.prefabs.SetActive(false);
        // BuildGameManager reads spawnRift, and BuildPlayer reads the heart, transition screen and
        // slash prefabs. BuildPlayer also adds HealthBarTester to the GameManager, so it comes
        // after BuildGameManager.
        l.BuildPrefabs();
        l.BuildGameManager();
        l.BuildPlayer();
        // AddEnemy returns the slime inactive at (2.5, 0.3) with its default fields. It is a scene
        // object, not a prefab, so turning it on wakes it and it runs.
        l.slime = l.AddEnemy<MeleeSlime>("Slime", 2.5f, 0.3f).gameObject;
        l.slime.SetActive(true);
        return l;
    }

    void BuildPrefabs()
    {
        // The hit effect comes first because Slash, at the end of this method, and AddEnemy hand
        // it to their scripts.
        hitEffect = Prefab("Hit Effect");
        hitEffect.AddComponent<SpriteRenderer>();
        hitEffect.AddComponent<FadeToWhite>();
        manaOrb = Orb("Mana Orb");
        // Only the mana orb gets a ManaOrb script; the upgrade orb below carries the same tag,
        // body and trigger but no script.
        manaOrb.AddComponent<ManaOrb>().timer = 0.6f;
        bullet = Prefab("Bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
        bullet.AddComponent<BulletAI>();
        upgradeOrb = Orb("Upgrade Orb");
        heartDrop = Prefab("Heart Drop");
        heartDrop.AddComponent<SpriteRenderer>();
        heartDrop.AddComponent<CircleCollider2D>().isTrigger = true;
        heartDrop.AddComponent<HealthPotion>();
        spawnRift = Prefab("Spawn Rift");
        spawnRift.AddComponent<SpriteRenderer>();
        // GameOver and every teleport rock share this prefab. The main menu's transition has the
        // same name but is a separate scene object.
        transitionScreen = Prefab("TransitionScreen 1");
        transitionScreen.AddComponent<SpriteRenderer>();
        transitionScreen.AddComponent<FadeToWhite>().constantAlpha = true;
        heart = Prefab("Heart");
        heart.AddComponent<Image>();
        heart.AddComponent<Animator>().enabled = false;
        // Square trigger boxes with sides of 0.5, 0.8 and 1.2 units, handed to Attack as its
        // smallest, medium and biggest slash.
        smallSlash = Slash("Small Slash", 0.5f);
        mediumSlash = Slash("Medium Slash", 0.8f);
        bigSlash = Slash("Big Slash", 1.2f);
    }

    // A small "Mana" orb that flies and is picked up on touch: the mana orb and the upgrade pieces.
    GameObject Orb(string name)
    {
        // The "Mana" tag is set on the prefab, and the Engine's clone copies tags, so every clone
        // carries it.
        GameObject orb = Prefab(name, "Mana");
        orb.AddComponent<SpriteRenderer>();
        orb.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = orb.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        // In the stub's physics this trigger touches a box when the box's nearest point is less
        // than 0.15 units from the orb's centre.
        collider.radius = 0.15f;
        return orb;
    }

    GameObject Slash(string name, float size)
    {
        GameObject slash = Prefab(name);
        slash.AddComponent<SpriteRenderer>();
        // The slash needs its own Rigidbody2D. Breakable objects have none, and a pair of
        // colliders with no body on either side is never tested, so without it a slash could not
        // touch grass or upgrades.
        slash.AddComponent<Rigidbody2D>();
        BoxCollider2D box = slash.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(size, size);
        UltimateSlash script = slash.AddComponent<UltimateSlash>();
        script.vfxDamage = hitEffect;
        script.vfxDamage2 = hitEffect;
        return slash;
    }

    void BuildGameManager()
    {
        gameManager = Make("GameManager");
        // The GameManager stays off while its scripts are added and filled in, so EnemySpawner,
        // SoundsList and Respawn wake at the SetActive(true) below with every field set.
        gameManager.SetActive(false);
        spawner = gameManager.AddComponent<EnemySpawner>();
        spawner.RoomLocations = new GameObject[4];
        // Four children, "Room Location 1" to "Room Location 4", at (0, 10), (20, 10), (40, 10)
        // and (60, 10) relative to the GameManager, which sits at the origin.
        for (int i = 0; i < 4; i++) spawner.RoomLocations[i] = Make("Room Location " + (i + 1), gameManager.transform, null, 20 * i, 10);
        spawner.Offset = new Vector2(3, 2);
        sounds = gameManager.AddComponent<SoundsList>();
        // Each enemy field gets its Hurt, Death and Shoot trio from Clips; the fields after these
        // get single clips.
        sounds.porcupineSounds = Clips("SpreadShooter");
        sounds.slimeSounds = Clips("Slime");
        sounds.flowerSounds = Clips("RapidShooter");
        sounds.sentinelSounds = Clips("Sentinel");
        sounds.pillBugSounds = Clips("BasicShooter");
        sounds.turretSounds = Clips("Turret");
        sounds.bossSounds = Clips("Boss");
        sounds.grassCut = Clip("Grass Cut");
        sounds.orbShatter = Clip("Orb Shatter");
        sounds.heartAppear = Clip("Heart Appear");
        sounds.teleportation = Clip("Teleportation");
        sounds.death = Clip("Boss Death");
        sounds.shoot = Clip("Boss Shoot");
        sounds.knock = Clip("Boss Knock");
        sounds.celebratory = Clip("Celebratory");
        respawn = gameManager.AddComponent<Respawn>();
        respawn.spawnRift = spawnRift;
        // Turned on by the teleport rock that leaves the tutorial.
        respawn.enabled = false;
        gameManager.AddComponent<AudioSource>();
        // Activation runs Awake for every script here, the disabled Respawn included, but Respawn
        // gets no OnEnable until it is enabled.
        gameManager.SetActive(true);
    }

    void BuildPlayer()
    {
        // The player, unlike the GameManager, stays active while it is built. Each script below
        // therefore gets Awake and OnEnable as it is added, before the fields set on the lines
        // after it.
        player = Make("Player", null, "Player");
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.8f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        stats = player.AddComponent<PlayerStats>();
        stats.manaDropGain = 10;
        gameOver = player.AddComponent<GameOver>();
        player.AddComponent<RoomEntering>();
        Make("PlayerShadows", player.transform).AddComponent<SpriteRenderer>();

        mainCamera = Make("Main Camera", null, "MainCamera");
        // ScreenPoint uses only the camera's x and y, so this z has no effect on the screen points
        // it gives.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>();
        cameraFollow = mainCamera.AddComponent<CameraFollow>();
        cameraFollow.offSet = new Vector2(2, 1.5f);
        cameraFollow.xRoomLimits = new Vector2(-100, 100);
        cameraFollow.yRoomLimits = new Vector2(-100, 100);
        cameraShake = mainCamera.AddComponent<CameraShake>();
        cameraShake.ultimateShakeAmt = 3.2f;

        crossHair = Make("CrossHair");
        crossHair.AddComponent<SpriteRenderer>();
        // Attack, MovementNAnimation and the slash direction all take this one cross hair.
        crossHair.AddComponent<CursorFollow>().crossHair = crossHair;
        GameObject slashDirection = Make("Slash Direction", player.transform);
        slashDirection.AddComponent<RotateToFace>().target = crossHair;

        // The HUD must exist before the sword and movement scripts are given hud and ui below.
        // BuildHud also sets stats.canvasHUD, so PlayerStats must already be added.
        BuildHud();

        // The Sword's Attack wakes before the Player's MovementNAnimation, so the shared animator is the Player's.
        sword = Make("Sword", player.transform);
        // The sword has no body of its own, so its trigger uses the player's Rigidbody2D through
        // its parent. The stub's physics never pairs two colliders that share one body, so the
        // sword never registers against the player.
        sword.AddComponent<BoxCollider2D>().isTrigger = true;
        sword.AddComponent<AudioSource>();
        attack = sword.AddComponent<Attack>();
        // Ring Glow is a child of the player, not of the sword, and starts hidden.
        attack.ringGlow = Make("Ring Glow", player.transform);
        attack.ringGlow.SetActive(false);
        attack.smallestSlash = smallSlash;
        attack.mediumSlash = mediumSlash;
        attack.biggestSlash = bigSlash;
        attack.crosshair = crossHair.transform;
        attack.RotationForSlash = slashDirection.transform;
        attack.playerUIScript = hud;
        attack.chargingSpin = Clip("Charging Spin");
        attack.slashAttack = Clip("Slash Attack");
        attack.Spin = Clip("Spin");

        movement = player.AddComponent<MovementNAnimation>();
        movement.moveSpeed = 1.75f;
        movement.attackDuration = 30;
        movement.attackKnockForward = 1;
        movement.crossHair = crossHair.transform;
        // Three shadow prefabs, one per teleport direction, each under the inactive Prefabs root.
        movement.teleportRightShadows = Shadows("Shadows Right");
        movement.teleportUpShadows = Shadows("Shadows Up");
        movement.teleportDownShadows = Shadows("Shadows Down");
        movement.playerUIOBject = ui;
        movement.attackScript = attack;
        movement.playerUIScript = hud;
        movement.walkingSteps = Clip("Walking");
        movement.attackOne = Clip("Attack 1");
        movement.attackTwo = Clip("Attack 2");
        movement.attackThree = Clip("Attack 3");
        movement.dash = Clip("Dash");

        // The pause menu is parented to the canvas and given ui, so it comes after BuildHud.
        // GameOver's links are set only once the pause menu exists.
        BuildPauseMenu();
        gameOver.transitionScreen = transitionScreen;
        gameOver.pauseMenu = pauseMenu;
        gameOver.playerUI = hud;
        tester = gameManager.AddComponent<HealthBarTester>();
        tester.player = stats;
    }

    GameObject Shadows(string name)
    {
        GameObject shadows = Prefab(name);
        shadows.AddComponent<SpriteRenderer>();
        shadows.AddComponent<FadeToWhite>().rateOverTime = 2;
        return shadows;
    }

    void BuildHud()
    {
        // The canvas stays active; only its children are built inactive.
        canvas = Make("Canvas");
        canvas.AddComponent<AudioSource>();
        ui = Make("Player Overall UI", canvas.transform, "UI");
        // The HUD stays off while PlayerStatFill is filled in; it wakes at the SetActive(true)
        // near the end with its lists, prefabs and counts set.
        ui.SetActive(false);
        hud = ui.AddComponent<PlayerStatFill>();
        hud.healthCanvas = Make("Hearts", ui.transform).transform;
        hud.healthBGCanvas = Make("Heart BGs", ui.transform).transform;
        hud.manaCanvas = Make("Mana Bars", ui.transform).transform;
        // The three lists start empty. Program counts heartsList and reads manaBarList[0], which
        // relies on the HUD script filling them.
        hud.heartsList = new List<GameObject>();
        hud.heartsBGList = new List<GameObject>();
        hud.manaBarList = new List<GameObject>();
        hud.heartObject = heart;
        hud.heartBGObject = Prefab("Heart BG");
        hud.heartBGObject.AddComponent<Image>();
        hud.manaBarObject = Prefab("Mana Bar");
        // The mana bar prefab has three Image children: "Mana Bar Normal" and "Charging Bar" start
        // at fill 0, and "Mana Bar Full" starts inactive. Program finds "Mana Bar Normal" by name,
        // so these names are read by other code.
        Make("Mana Bar Normal", hud.manaBarObject.transform).AddComponent<Image>().fillAmount = 0;
        Make("Mana Bar Full", hud.manaBarObject.transform).AddComponent<Image>().gameObject.SetActive(false);
        Make("Charging Bar", hud.manaBarObject.transform).AddComponent<Image>().fillAmount = 0;
        hud.startingHealth = 6;
        hud.manaPerBar = 50;
        hud.startingManaBar = 2;
        hud.chargeComplete = Clip("Charge Complete");
        ui.SetActive(true);
        // This is set after the HUD is active. PlayerStats was added earlier and has already woken
        // without it.
        stats.canvasHUD = ui;
    }

    void BuildPauseMenu()
    {
        pauseMenuObject = Make("Pause Menu", canvas.transform);
        // The menu stays off while built, so PauseMenuController wakes at the SetActive(true)
        // below with every screen set. Screen makes each screen as an inactive child.
        pauseMenuObject.SetActive(false);
        pauseMenuObject.AddComponent<AudioSource>();
        pauseMenu = pauseMenuObject.AddComponent<PauseMenuController>();
        pauseMenu.onClickSound = Clip("Click");
        pauseMenu.playerUIScreen = ui;
        pauseMenu.pauseScreen = Screen("Pause Screen", pauseMenuObject);
        pauseMenu.gameOverScreen = Screen("Game Over Screen", pauseMenuObject);
        // The pause menu has two how-to-play pages; the main menu has three.
        pauseMenu.howToPlayScreen = new[] { Screen("How To Play 1", pauseMenuObject), Screen("How To Play 2", pauseMenuObject) };
        pauseMenuObject.SetActive(true);
    }

    static GameObject Screen(string name, GameObject menu)
    {
        // The static BuildMainMenu also uses this, so it takes the parent object as an argument
        // instead of reading Level fields.
        GameObject screen = Make(name, menu.transform);
        screen.SetActive(false);
        return screen;
    }

    // An enemy as its prefab holds it, left inactive so the caller can set its own fields before it wakes.
    public T AddEnemy<T>(string name, float x, float y) where T : Entities
    {
        // Tagged "EnemyTarget" and placed at (x, y) at the scene root. It stays inactive, and
        // AddEnemyPrefab relies on that to move it under Prefabs before anything wakes.
        GameObject enemy = Make(name, null, "EnemyTarget", x, y);
        enemy.SetActive(false);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        // With a mass of 250000, the stub's AddForce adds force × 0.02 / 250000 to velocity, so a
        // push of 10000 changes it by only 0.0008 units per second.
        enemy.AddComponent<Rigidbody2D>().mass = 250000;
        // The enemy gets a solid box and, as colliderBox, a trigger box of the same 0.6 × 0.6
        // size. Colliders on one object are never paired with each other.
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        T script = enemy.AddComponent<T>();
        script.colliderBox = enemy.AddComponent<BoxCollider2D>();
        script.colliderBox.isTrigger = true;
        script.colliderBox.size = new Vector2(0.6f, 0.6f);
        // These are the defaults for every enemy. Callers such as AddBoss overwrite them after
        // this returns, which works because the enemy is still asleep.
        script._maxHealth = 150;
        script._movementSpeed = 1;
        script.manaDrops = manaOrb;
        script.manaDropCount = 3;
        script.attackVFX = hitEffect;
        script.attackVFX2 = hitEffect;
        // Spawn Point is a child at the enemy's own position.
        script.spawnPoint = Make("Spawn Point", enemy.transform);
        return script;
    }

    // An enemy prefab, as EnemySpawner's room lists hold them.
    public T AddEnemyPrefab<T>(string name) where T : Entities
    {
        T script = AddEnemy<T>(name, 0, 0);
        // Reparenting comes first. Inside the inactive Prefabs root, setting the enemy's own flag
        // on still leaves it inactive in the hierarchy and asleep. The Engine's Clone gives each
        // clone the prefab's own flag, so clones start active and wake at once. Done the other way
        // round, the prefab would wake at the root first.
        script.transform.SetParent(prefabs.transform, false);
        script.gameObject.SetActive(true);
        return script;
    }

    // A wall, debris or door: a solid box.
    public GameObject AddWall(string name, string tag, float x, float y, float width, float height)
    {
        // A wall has no Rigidbody2D, so it takes part only in contacts with colliders that have a
        // body on their object or a parent. The size is the full width and height centred on (x,
        // y).
        GameObject wall = Make(name, null, tag, x, y);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return wall;
    }

    // A trigger area, such as a room's "Room N" spawn trigger.
    public GameObject AddArea(string name, string tag, float x, float y, float width, float height)
    {
        GameObject area = Make(name, null, tag, x, y);
        // Like a wall, an area has no body of its own.
        BoxCollider2D box = area.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return area;
    }

    public RoomLimit AddRoomLimit(float x, float y, Vector2 limitX, Vector2 limitY, bool isEnable, params GameObject[] eventObjects)
    {
        // A 2 × 2 trigger with no tag at (x, y). Calling with no event objects gives an empty
        // array, not null, and sets hasEvent false.
        RoomLimit limit = AddArea("Room Limit", null, x, y, 2, 2).AddComponent<RoomLimit>();
        limit.roomLimitX = limitX;
        limit.roomLimitY = limitY;
        limit.hasEvent = eventObjects.Length > 0;
        limit.eventObjects = eventObjects;
        limit.isEnable = isEnable;
        return limit;
    }

    // The rock that carries the player to the next area once its animation is on.
    public TeleportRock AddTeleportRock(string name, float x, float y, Vector2 target)
    {
        GameObject rock = AddArea(name, null, x, y, 1, 1);
        rock.AddComponent<Animator>().enabled = false;
        TeleportRock script = rock.AddComponent<TeleportRock>();
        // The target is a separate root object, not a child of the rock, so it stays at target
        // wherever the rock is moved.
        script.targetLocation = Make("Teleport Target", null, null, target.x, target.y);
        script.transitionScreen = transitionScreen;
        // Each rock gets its own Teleport VFX prefab under Prefabs.
        script.teleportVFX = Prefab("Teleport VFX");
        script.centre = Make("Centre", rock.transform);
        return script;
    }

    // A pressure button: stepping on it acts on its target.
    public ButtonTrigger AddButton(string name, float x, float y, GameObject target)
    {
        GameObject button = Make(name, null, null, x, y);
        // A trigger with the default CircleCollider2D radius of 0.5. The button has no body, so
        // only colliders with one, such as the player's, can touch it.
        button.AddComponent<CircleCollider2D>().isTrigger = true;
        button.AddComponent<Animator>().enabled = false;
        ButtonTrigger trigger = button.AddComponent<ButtonTrigger>();
        trigger.targetObject = target;
        trigger.activationSound = Clip("Button");
        return trigger;
    }

    // A door or switch that the camera pans to before it plays.
    public PanToObject AddPanTarget(string name, string tag, float x, float y)
    {
        // A solid 1 × 1 box from AddWall, with a sprite and a disabled Animator.
        GameObject target = AddWall(name, tag, x, y, 1, 1);
        target.AddComponent<SpriteRenderer>();
        target.AddComponent<Animator>().enabled = false;
        PanToObject pan = target.AddComponent<PanToObject>();
        pan.waitTime = 1;
        pan.smooth = 5;
        pan.doorOpening = Clip("Door Opening");
        return pan;
    }

    // The in-order puzzle: its children, in order, are the steps that buttons aim at.
    public InOrderPuzzle AddPuzzle(float x, float y)
    {
        GameObject puzzle = Make("Puzzle", null, null, x, y);
        // The puzzle stays off while its steps and the InOrderPuzzle are added. When everything
        // wakes at the SetActive(true) below, all three children exist and each PanToObject
        // already has its smooth value.
        puzzle.SetActive(false);
        for (int i = 1; i <= 3; i++)
        {
            // The steps sit 1, 2 and 3 units right of the puzzle: AddPuzzle(10, 4) puts them at
            // (11, 4), (12, 4) and (13, 4), each tagged "PuzzleButton".
            GameObject step = Make("Puzzle Step " + i, puzzle.transform, "PuzzleButton", i, 0);
            step.AddComponent<CircleCollider2D>().isTrigger = true;
            PanToObject pan = step.AddComponent<PanToObject>();
            pan.smooth = 5;
        }
        InOrderPuzzle script = puzzle.AddComponent<InOrderPuzzle>();
        puzzle.SetActive(true);
        return script;
    }

    // The boss arena: "Level 1 Boss" (hidden until the player walks through the entrance) with its orb,
    // two stun lasers, its health bar, the arena's four walls and the music that the entrance switches.
    public Boss1 AddBoss()
    {
        // The boss is never activated here; AddEnemy left it inactive at (0, 5). The fields below
        // replace its defaults of health 150 and speed 1.
        boss = AddEnemy<Boss1>("Level 1 Boss", 0, 5);
        boss.gameObject.AddComponent<AudioSource>();
        boss._maxHealth = 200;
        boss._movementSpeed = 2;
        // These bounds, x from -4 to 4 and y from 3 to 7, lie inside the arena walls built at the
        // end.
        boss.xMin = -4;
        boss.xMax = 4;
        boss.yMin = 3;
        boss.yMax = 7;
        boss.bullet = bullet;
        boss.projectileSpeed = 10;
        boss.shootTimes = 2;
        boss.spreadShotBulletAmount = 5;
        boss.spreadShotAngle = 90;
        boss.timeBetweenShots = 0.5f;
        boss.windUpTime = 1;
        boss.chargeSpeedMultiplier = 6;
        // The minion is a MeleeSlime prefab under Prefabs; its clones start active.
        boss.minionObject = AddEnemyPrefab<MeleeSlime>("Slime").gameObject;
        boss.spawnCount = 2;
        boss.spawnRift = spawnRift;
        boss.fadeTime = 1;
        boss.stunTime = 2;
        boss.stunVFX = Prefab("Stun VFX");
        boss.bossExplodeVFX = Prefab("Boss Explosion");
        boss.fireworks = Prefab("Fireworks");
        boss.endGame = Prefab("End Game");
        boss.endGame.AddComponent<EndGame>();
        // The orb is a child of the boss and starts hidden.
        boss.orb = Make("Boss Orb", boss.transform);
        boss.orb.AddComponent<Animator>();
        boss.orb.SetActive(false);
        lasers = new StunCollider[2];
        for (int i = 0; i < 2; i++)
        {
            // The lasers sit at (-3, 5) and (3, 5), from 6 × i - 3. Each is a solid 0.5 box with a
            // "Laser Start" child holding a LineRenderer and a ParticleSystem.
            GameObject laser = AddWall("Laser " + (i + 1), null, 6 * i - 3, 5, 0.5f, 0.5f);
            GameObject start = Make("Laser Start", laser.transform);
            start.AddComponent<LineRenderer>();
            start.AddComponent<ParticleSystem>();
            lasers[i] = laser.AddComponent<StunCollider>();
            lasers[i].bossObject = boss.gameObject;
        }
        // MultiObjectCheck on the boss gets both laser objects, in the same order as lasers.
        boss.gameObject.AddComponent<MultiObjectCheck>().targetObjectArray = new[] { lasers[0].gameObject, lasers[1].gameObject };

        // This reads canvas, so AddBoss needs Build to have run. The boss UI is a child of the
        // canvas and starts hidden.
        bossUI = Make("Boss UI", canvas.transform);
        bossUI.SetActive(false);
        BossHealthUI healthUI = bossUI.AddComponent<BossHealthUI>();
        healthUI.bossHealthBar = Make("Boss Health Bar", bossUI.transform).AddComponent<Image>();
        healthUI.bossHealthBarFill = Make("Boss Health Bar Fill", bossUI.transform).AddComponent<Image>();
        healthUI.bossObject = boss.gameObject;

        bossEntrance = AddArea("Boss Entrance", null, 0, -2, 2, 1).AddComponent<EnterBoss>();
        bossEntrance.bossObject = boss.gameObject;
        bossEntrance.bossUI = bossUI;
        // The music object sits at the scene root and starts playing the level music at once.
        // EnterBoss holds its AudioSource and the boss music clip.
        bossEntrance.audioSource = Make("Music").AddComponent<AudioSource>();
        bossEntrance.audioSource.clip = Clip("Level Music");
        bossEntrance.audioSource.Play();
        bossEntrance.bossMusic = Clip("Boss Music");
        // Four "WorldBorders" walls close a box. The top and bottom walls span x from -10 to 10 at
        // y 10 and y -6. The side walls are 17 tall around y 2, so they reach from -6.5 to 10.5
        // and meet the outer edges of both.
        AddWall("Arena Wall", "WorldBorders", 0, -6, 20, 1);
        AddWall("Arena Wall", "WorldBorders", 0, 10, 20, 1);
        AddWall("Arena Wall", "WorldBorders", -10, 2, 1, 17);
        AddWall("Arena Wall", "WorldBorders", 10, 2, 1, 17);
        return boss;
    }

    // A pickup lying in the level: HealthPotion or Potion.
    public GameObject AddPickup<T>(string name, float x, float y) where T : MonoBehaviour
    {
        // The pickup sits at the scene root with a 0.5 radius trigger and no body. Its script is
        // added last, while the object is active, so it wakes with the collider already present.
        GameObject pickup = Make(name, null, null, x, y);
        pickup.AddComponent<SpriteRenderer>();
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        pickup.AddComponent<T>();
        return pickup;
    }

    // Grass that the sword or a slash breaks, dropping a heart.
    public GameObject AddGrass(float x, float y)
    {
        GameObject grass = Breakable("Grass", x, y);
        // The drop script starts disabled and drops the heart prefab.
        DropItem drop = grass.AddComponent<DropItem>();
        drop.droppedItem = heartDrop;
        drop.enabled = false;
        return grass;
    }

    // The two upgrade orbs 2 units apart, beyond one swing's or slash's reach: breaking one takes its upgrade
    // and fades the other.
    public (IncreaseMaxHealth health, IncreaseMaxMana mana) AddUpgrades(float x, float y)
    {
        // The health upgrade goes at (x, y) and the mana upgrade at (x + 2, y). Each is told of
        // the other, and both use the upgrade orb prefab.
        IncreaseMaxHealth health = Breakable("Health Upgrade", x, y).AddComponent<IncreaseMaxHealth>();
        IncreaseMaxMana mana = Breakable("Mana Upgrade", x + 2, y).AddComponent<IncreaseMaxMana>();
        health.manaObject = mana.gameObject;
        health.orbDrops = upgradeOrb;
        mana.healthObject = health.gameObject;
        mana.orbDrops = upgradeOrb;
        return (health, mana);
    }

    GameObject Breakable(string name, float x, float y)
    {
        // Tagged "Destructibles", with a solid 0.5 × 0.5 box and no body, so only a collider with
        // a body, such as a slash or the player's sword, reaches it.
        GameObject thing = Make(name, null, "Destructibles", x, y);
        thing.AddComponent<SpriteRenderer>();
        thing.AddComponent<Animator>().enabled = false;
        thing.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return thing;
    }

    // The hidden area's wall: walking into it removes the wall and fades it out.
    public GameObject AddSecret(float x, float y)
    {
        // Tagged "Secret", with a default 1 × 1 trigger box. The stub's physics leaves
        // EdgeCollider2D out, so only the box meets anything there.
        GameObject secret = Make("SECRET", null, "Secret", x, y);
        secret.AddComponent<SpriteRenderer>();
        secret.AddComponent<BoxCollider2D>().isTrigger = true;
        secret.AddComponent<EdgeCollider2D>();
        secret.AddComponent<FadeToWhite>().enabled = false;
        return secret;
    }

    // The "MainMenu" scene: the menu with its screens, and the transition that Play fades in.
    public static MainMenuController BuildMainMenu()
    {
        GameObject menu = Make("Main Menu");
        // The menu stays off while the controller and EnableCursor are added, so both wake at the
        // SetActive(true) below with every screen set. The method is static, so it needs no Level
        // and can be built in the main menu scene before Build runs.
        menu.SetActive(false);
        menu.AddComponent<AudioSource>();
        MainMenuController controller = menu.AddComponent<MainMenuController>();
        controller.onClickSound = Clip("Click");
        // The main menu screen stays active; the three how-to-play pages and the credits screen
        // start hidden.
        controller.mainMenuScreen = Make("Main Menu Screen", menu.transform);
        controller.howToPlayScreen = new[] { Screen("How To Play 1", menu), Screen("How To Play 2", menu), Screen("How To Play 3", menu) };
        controller.creditsScreen = Screen("Credits Screen", menu);
        menu.AddComponent<EnableCursor>();
        menu.SetActive(true);
        // The transition is a separate root object, not a child of the menu. It starts as fully
        // clear white, with its FadeToWhite disabled at alpha 0 and rate -0.5.
        GameObject transition = Make("TransitionScreen 1");
        transition.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        FadeToWhite fadeIn = transition.AddComponent<FadeToWhite>();
        fadeIn.alphaValue = 0;
        fadeIn.rateOverTime = -0.5f;
        fadeIn.enabled = false;
        return controller;
    }
}
