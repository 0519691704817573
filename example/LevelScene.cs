/*
 * Builds the level scene in one call to Build. The stage and section from GameData set the track
 * length, and the finish, the spawner, the zombies and the barrel are placed as fractions of that
 * length. Build creates the camera, the LevelController, the car loader and the left wall first.
 * It then passes the LevelController and the prefab holder to helpers that add the pools, the
 * world, the parallax and the HUD. Each helper creates objects through Kit and stores the
 * components it makes in the fields the game's scripts read. The heights follow from the ground's
 * top at y 0.
 */
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level scene for the current stage: the world along x from the start (0) to the finish (the
/// section's distance), with a crate spawner, a small and a big zombie and a barrel on the way; the four
/// car prefabs and the crate and plank pools; the camera, the HUD with its result, pause and turbo
/// tutorial windows, the music and the parallax background.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// The car's root rests here, so its wheel centres are 0.5 above the ground's top at y 0.
    /// </summary>
    private const float CarY = 1.1f;

    public static void Build()
    {
        // The -1s turn the ids into indices; for stage 2, section 3, GetSectionDistance is called
        // with 1 and 2.
        float length = GameData.GetSectionDistance(GameData.GetActualLevelId() - 1, GameData.GetActualSectionId() - 1);
        // The four cars, the pooled crates and planks, and the result screen's animation coin are
        // built under this holder instead of in the scene itself.
        GameObject prefabs = Kit.Make("LevelPrefabs", null, 0f, 0f, false);

        GameObject cameraObject = Kit.Make("MainCamera");
        cameraObject.tag = "MainCamera";
        // The camera starts 6 units right of the start, the same x offset that cameraOffset gives
        // CameraFollow.
        cameraObject.transform.localPosition = new Vector3(6f, 3f, -10f);
        Camera gameCamera = Kit.Add<Camera>(cameraObject);
        gameCamera.orthographicSize = 7f;
        CameraShake shake = Kit.Add<CameraShake>(cameraObject);

        GameObject controllerObject = Kit.Make("LevelController");
        controllerObject.tag = "LevelController";
        LevelController level = Kit.Add<LevelController>(controllerObject);
        level.cameraShake = shake;
        // Start and finish both sit at CarY, at x 0 and x length, so a car placed at either one
        // rests with its wheels on the ground.
        level.startPosition = Kit.Make("Start", null, 0f, CarY).transform;
        level.finishPosition = Kit.Make("Finish", null, length, CarY).transform;

        CarLoader loader = Kit.Add<CarLoader>(Kit.Make("CarLoader"));
        // Car ids 0 to 3 match loader fields car1 to car4.
        loader.car1 = BuildCar(0, prefabs);
        loader.car2 = BuildCar(1, prefabs);
        loader.car3 = BuildCar(2, prefabs);
        loader.car4 = BuildCar(3, prefabs);
        level.carLoader = loader;

        // The wall starts at x -16, the same x that leftWallOffset gives CameraFollow, and the
        // collector rides on it as a child.
        GameObject leftWall = Kit.Make("LeftWall", null, -16f, 0f);
        GameObject collector = Kit.Make("ObjectCollector", leftWall);
        Kit.Add<ObjectCollector>(collector);
        BoxCollider2D collectorBox = Kit.Add<BoxCollider2D>(collector);
        collectorBox.isTrigger = true;
        // A trigger 1 wide and 200 tall, so an object at any reasonable height that crosses it
        // touches it, as the hanging crate does.
        collectorBox.size = new Vector2(1f, 200f);

        CameraFollow follow = Kit.Add<CameraFollow>(Kit.Make("CameraFollow", null, 0f, 0f, false));
        follow.gameCamera = gameCamera;
        follow.smoothSpeed = 0.1f;
        follow.cameraOffset = new Vector3(6f, 2f, -10f);
        follow.cameraZoomSpeed = 0.5f;
        follow.leftWall = leftWall;
        follow.leftWallOffset = new Vector3(-16f, -2f, 10f);
        level.cameraFollow = follow;

        level.musicController = BuildMusic();
        BuildPools(prefabs);
        BuildWorld(length);
        BuildParallax(cameraObject.transform);
        // The HUD is built last because it receives the LevelController and links itself into its
        // levelUIController field.
        BuildHud(level, prefabs);

    }

    /// <summary>
    /// One car prefab: the body on layer 8, two wheels whose rays reach the ground, the parts that the
    /// upgrades switch on, the gun with its range ahead, the thruster and the engine and turbo sounds.
    /// </summary>
    private static GameObject BuildCar(int carId, GameObject holder)
    {
        GameObject root = Kit.Make("Car" + (carId + 1), holder);
        // Layer 8; the obstacles use layer 11, the ground 9 and the zombies' bodies the Zombie
        // layer.
        root.layer = (int)Constants.Layers.Player;
        CarController car = Kit.Add<CarController>(root);
        car.carID = carId;
        car._rigidbody2D = Kit.Add<Rigidbody2D>(root);
        car._rigidbody2D.mass = 1f;
        BoxCollider2D body = Kit.Add<BoxCollider2D>(root);
        // The body collider is 0.8 tall and raised 0.1, smaller than the 3 by 1.2 sprite.
        body.size = new Vector2(3f, 0.8f);
        body.offset = new Vector2(0f, 0.1f);
        Kit.Add<SpriteRenderer>(root).sprite = Kit.Sprite("car" + carId, 3f, 1.2f);

        string[] wheelNames = { "WheelBack", "WheelFront" };
        // Five parallel arrays of length 2, each indexed by w: 0 is the back wheel, 1 the front.
        car.wheelColliders = new CircleCollider2D[2];
        car.wheelJoint2Ds = new WheelJoint2D[2];
        car.wheelRigidbodies = new Rigidbody2D[2];
        car.wheelSRs = new SpriteRenderer[2];
        car.wheelParticleSystems = new ParticleSystem[2];
        for (int w = 0; w < 2; w++)
        {
            // The wheels sit 1.1 either side of the root and 0.5 - 1.1 = -0.6 below it. With the
            // root at y 1.1, their centres are at 0.5 and, with radius 0.5, their bottoms touch
            // the ground's top at 0.
            GameObject wheel = Kit.Make(wheelNames[w], root, w == 0 ? -1.1f : 1.1f, 0.5f - CarY);
            car.wheelColliders[w] = Kit.Add<CircleCollider2D>(wheel);
            car.wheelColliders[w].radius = 0.5f;
            car.wheelJoint2Ds[w] = Kit.Add<WheelJoint2D>(wheel);
            car.wheelJoint2Ds[w].useMotor = true;
            car.wheelRigidbodies[w] = Kit.Add<Rigidbody2D>(wheel);
            car.wheelSRs[w] = Kit.Add<SpriteRenderer>(wheel);
            car.wheelSRs[w].sprite = Kit.Sprite("wheel0");
            car.wheelParticleSystems[w] = Kit.Add<ParticleSystem>(Kit.Make(wheelNames[w] + "Dust", wheel));
        }
        // One wheel sprite per level of upgrade 1, the same count the menu cars use.
        car.wheelSprites = Kit.Sprites("wheel", GameData.GetMaxUpdateLevel(1));

        car.turbo = Kit.Make("Turbo", root, -1.6f, 0.3f, false);
        Kit.Add<SpriteRenderer>(car.turbo).sprite = Kit.Sprite("turbo");
        // One armor per level of upgrade 2, spaced 1 unit apart from x -1, all built inactive.
        car.armors = new GameObject[GameData.GetMaxUpdateLevel(2)];
        for (int a = 0; a < car.armors.Length; a++)
        {
            car.armors[a] = Kit.Make("Armor" + (a + 1), root, -1f + a, 0.6f, false);
            Kit.Add<SpriteRenderer>(car.armors[a]).sprite = Kit.Sprite("armor" + (a + 1));
        }

        GameObject gunObject = Kit.Make("Gun", root, 0.6f, 0.7f, false);
        car.gun = Kit.Add<Gun>(gunObject);
        BoxCollider2D range = Kit.Add<BoxCollider2D>(gunObject);
        range.isTrigger = true;
        // 10 wide with offset 6, so the trigger covers x 1 to 11 from the gun, or 1.6 to 11.6 from
        // the car's root: ahead of the car only.
        range.size = new Vector2(10f, 3f);
        range.offset = new Vector2(6f, 0f);

        car.thrusterParticleSystem = Kit.Add<ParticleSystem>(Kit.Make("Thruster", root, -1.8f, 0f));
        car.engineSound = Kit.Add<AudioSource>(Kit.Make("EngineSound", root));
        car.engineSound.clip = Kit.Clip("engine");
        car.turboSound = Kit.Add<AudioSource>(Kit.Make("TurboSound", root));
        car.turboSound.clip = Kit.Clip("turbo");
        // The centre-of-mass marker is 0.3 below the root, under the body collider's centre at
        // +0.1.
        car.centerOfMass = Kit.Make("CenterOfMass", root, 0f, -0.3f).transform;
        return root;
    }

    private static LevelMusicController BuildMusic()
    {
        // The music controller and its two sources are built here, and every clip is looked up by
        // the name that matches its field.
        GameObject musicObject = Kit.Make("LevelMusicController");
        LevelMusicController music = Kit.Add<LevelMusicController>(musicObject);
        music.musicSource = Kit.Add<AudioSource>(Kit.Make("LevelMusicSource", musicObject));
        music.soundSource = Kit.Add<AudioSource>(Kit.Make("LevelSoundSource", musicObject));
        music.buttonClick = Kit.Clip("buttonClick");
        music.gpLoop1 = Kit.Clip("gpLoop1");
        music.gpLoop2 = Kit.Clip("gpLoop2");
        music.gpLoop3 = Kit.Clip("gpLoop3");
        music.gpLoop4 = Kit.Clip("gpLoop4");
        music.zombieRoar1 = Kit.Clip("zombieRoar1");
        music.zombieRoar2 = Kit.Clip("zombieRoar2");
        music.zombieDeath1 = Kit.Clip("zombieDeath1");
        music.zombieDeath2 = Kit.Clip("zombieDeath2");
        music.zombieSplat = Kit.Clip("zombieSplat");
        music.shot1 = Kit.Clip("shot1");
        music.shot2 = Kit.Clip("shot2");
        music.explosion = Kit.Clip("explosion");
        music.crateBreak1 = Kit.Clip("crateBreak1");
        music.crateBreak2 = Kit.Clip("crateBreak2");
        music.crateBreak3 = Kit.Clip("crateBreak3");
        music.coin1 = Kit.Clip("coin1");
        music.coin2 = Kit.Clip("coin2");
        return music;
    }

    private static void BuildPools(GameObject prefabs)
    {
        GameObject poolerObject = Kit.Make("LevelObjectPooler");
        // The tag is set along with the component, which suggests scripts find the pooler through
        // its tag.
        poolerObject.tag = "LevelObjectPooler";
        LevelObjectPooler pooler = Kit.Add<LevelObjectPooler>(poolerObject);
        // Arguments after the holder are width, height and piece count: crate 1 is 1 by 1 and
        // breaks into 4 pieces.
        pooler.crate1OP = BuildPool("Crate1", poolerObject, prefabs, 1f, 1f, 4);
        pooler.crate2OP = BuildPool("Crate2", poolerObject, prefabs, 1.2f, 1.2f, 4);
        pooler.crate3OP = BuildPool("Crate3", poolerObject, prefabs, 0.9f, 1.4f, 3);
        pooler.woodPlank1OP = BuildPool("WoodPlank1", poolerObject, prefabs, 2.5f, 0.3f, 2);
        pooler.woodPlank2OP = BuildPool("WoodPlank2", poolerObject, prefabs, 3f, 0.3f, 3);
        pooler.woodPlank3OP = BuildPool("WoodPlank3", poolerObject, prefabs, 2f, 0.4f, 2);
    }

    private static ObjectPooler BuildPool(string name, GameObject parent, GameObject prefabs, float width, float height, int parts)
    {
        ObjectPooler pool = Kit.Add<ObjectPooler>(Kit.Make(name + "Pool", parent));
        pool.pooledObject = BuildObstacle(name, prefabs, width, height, parts);
        // Each pool is given 3 objects to start, and canGrow lets it exceed that.
        pool.pooledAmount = 3;
        pool.canGrow = true;
        return pool;
    }

    /// <summary>
    /// A crate or plank on layer 11 with its pieces, inactive until it breaks.
    /// </summary>
    private static GameObject BuildObstacle(string name, GameObject holder, float width, float height, int parts)
    {
        GameObject root = Kit.Make(name, holder);
        // Layer 11, shared with the barrel.
        root.layer = 11;
        Obstacle obstacle = Kit.Add<Obstacle>(root);
        obstacle.rb2D = Kit.Add<Rigidbody2D>(root);
        obstacle.boxColl2D = Kit.Add<BoxCollider2D>(root);
        obstacle.boxColl2D.size = new Vector2(width, height);
        obstacle.spriteRenderer = Kit.Add<SpriteRenderer>(root);
        obstacle.spriteRenderer.sprite = Kit.Sprite(name, width, height);
        obstacle.obstacleParts = new ObstaclePart[parts];
        for (int i = 0; i < parts; i++)
        {
            // The pieces are spread evenly across the width. For width 1 and 3 pieces, they sit at
            // x -0.333, 0 and 0.333, and each sprite is width / parts wide.
            float x = -width / 2f + width * (i + 0.5f) / parts;
            ObstaclePart part = Kit.Add<ObstaclePart>(Kit.Make(name + "Part" + (i + 1), root, x, 0f, false));
            part.obstacle = obstacle;
            part.spriteRenderer = Kit.Add<SpriteRenderer>(part.gameObject);
            part.spriteRenderer.sprite = Kit.Sprite(name + "Part", width / parts, height);
            part.rb2D = Kit.Add<Rigidbody2D>(part.gameObject);
            obstacle.obstacleParts[i] = part;
        }
        return root;
    }

    /// <summary>
    /// The ground and what a car driving right at full gas meets on it, in order: the spawner's crates and
    /// planks (one crate hangs above the road, left for the collector to return), a small zombie, a big zombie, a barrel where the car is long past 10 units a second, and the
    /// finish line.
    /// </summary>
    private static void BuildWorld(float length)
    {
        // The ground is 1 tall at y -0.5, so its top is at 0. It is length + 200 wide and centred
        // on the track, so it extends 100 beyond both the start and the finish.
        GameObject ground = Kit.Make("Ground", null, length / 2f, -0.5f);
        ground.layer = 9;
        Kit.Add<BoxCollider2D>(ground).size = new Vector2(length + 200f, 1f);

        // At least x 20: length 100 gives 20, and length 300 gives 45.
        float spawnerX = Mathf.Max(20f, length * 0.15f);
        GameObject spawnerObject = Kit.Make("ObstacleSpawner", null, spawnerX, 5f);
        BoxCollider2D trigger = Kit.Add<BoxCollider2D>(spawnerObject);
        trigger.isTrigger = true;
        trigger.size = new Vector2(1f, 20f);
        ObstacleSpawner spawner = Kit.Add<ObstacleSpawner>(spawnerObject);
        // The markers are children of the spawner at y 5, so each y subtracts 5 to put them at
        // heights 0.8, 1.2 and 4. They lie 10 to 26 units past the spawner.
        spawner.obstacles = new[]
        {
            Kit.Make("CrateMarker1", spawnerObject, 10f, 0.8f - 5f).transform,
            Kit.Make("woodMarker1", spawnerObject, 14f, 1.2f - 5f).transform,
            Kit.Make("CrateMarker2", spawnerObject, 18f, 0.8f - 5f).transform,
            Kit.Make("woodMarker2", spawnerObject, 22f, 1.2f - 5f).transform,
            Kit.Make("CrateMarkerHigh", spawnerObject, 26f, 4f - 5f).transform,
        };

        // 40%, 55% and 72% of the track: for length 200, x 80, 110 and 144.
        BuildZombie("SmallZombie", length * 0.4f, false);
        BuildZombie("BigZombie", length * 0.55f, true);
        BuildBarrel(length * 0.72f);

        // Placed at y 1000 and 2010 tall, the trigger spans y -5 to 2005, so a car crosses it at
        // any height it can reach.
        GameObject finish = Kit.Make("FinishLine", null, length, 1000f);
        Kit.Add<FinishLine>(finish);
        BoxCollider2D line = Kit.Add<BoxCollider2D>(finish);
        line.isTrigger = true;
        line.size = new Vector2(1f, 2010f);
    }

    /// <summary>
    /// The root holds the body that walks; the child on layer 17 holds the scripts, the collider and the
    /// renderer, and no body of its own, so a barrel's blast reaches it as a zombie.
    /// </summary>
    private static void BuildZombie(string name, float x, bool big)
    {
        GameObject root = Kit.Make(name, null, x, 0f);
        // The walking body sits on the root at ground level. The child below gets none of its own,
        // as the summary requires.
        Rigidbody2D walker = Kit.Add<Rigidbody2D>(root);
        GameObject body = Kit.Make(name + "Body", root);
        body.layer = (int)Constants.Layers.Zombie;

        Zombie zombie = Kit.Add<Zombie>(body);
        SkeletonAnimation skeleton = Kit.Add<SkeletonAnimation>(body);
        zombie.skeletonRagdoll = Kit.Add<SkeletonRagdoll2D>(body);
        BoxCollider2D box = Kit.Add<BoxCollider2D>(body);
        box.size = big ? new Vector2(1.4f, 3f) : new Vector2(0.8f, 2f);
        // The collider's bottom is 0.05 above the root: for the small zombie, size 2 gives offset
        // 1.05, spanning 0.05 to 2.05.
        box.offset = new Vector2(0f, box.size.y / 2f + 0.05f);
        zombie.colliders = new Collider2D[] { box };
        Kit.Add<SpriteRenderer>(body).sprite = Kit.Sprite(name, box.size.x, box.size.y);

        // Both walkers share the same Zombie, skeleton and root body; only the big one is given a
        // run animation.
        if (big)
        {
            BigZombie walk = Kit.Add<BigZombie>(body);
            walk.zombieScript = zombie;
            walk.skeletonAnimation = skeleton;
            walk._rigidbody2D = walker;
            walk.idleAnimation = "idle";
            walk.walkAnimation = "walk";
            walk.runAnimation = "run";
        }
        else
        {
            SmallZombie walk = Kit.Add<SmallZombie>(body);
            walk.zombieScript = zombie;
            walk.skeletonAnimation = skeleton;
            walk._rigidbody2D = walker;
            walk.idleAnimation = "idle";
            walk.walkAnimation = "walk";
        }
    }

    /// <summary>
    /// Half sunk in the ground, so the car's body meets its top and the blast throws the car up more than
    /// back.
    /// </summary>
    private static void BuildBarrel(float x)
    {
        // The collider is 2.3 tall at y -0.3, so it spans -1.45 to 0.85 and rises 0.85 above the
        // ground, while the sprite is 1.2 tall.
        GameObject barrel = Kit.Make("Barrel", null, x, -0.3f);
        barrel.layer = 11;
        Explosion explosion = Kit.Add<Explosion>(barrel);
        explosion.rigidBody = Kit.Add<Rigidbody2D>(barrel);
        explosion.collider = Kit.Add<BoxCollider2D>(barrel);
        explosion.collider.size = new Vector2(0.8f, 2.3f);
        explosion.barrelsRenderer = Kit.Add<SpriteRenderer>(barrel);
        explosion.barrelsRenderer.sprite = Kit.Sprite("barrel", 0.8f, 1.2f);
        explosion.explosionParticles = Kit.Add<ParticleSystem>(Kit.Make("ExplosionParticles", barrel));
    }

    private static void BuildParallax(Transform cameraTransform)
    {
        GameObject parallaxObject = Kit.Make("Parallax");
        Parallax parallax = Kit.Add<Parallax>(parallaxObject);
        parallax.cameraTransform = cameraTransform;
        // The x and y parallax speeds differ (0.5 and 0.9), and parallaxCameraOffset is 10.
        parallax.parallaxSpeed = new Vector3(0.5f, 0.9f, 0f);
        parallax.parallaxCameraOffset = 10f;
        parallax.layers = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Three tiles 40 wide at x -40, 0 and 40 meet edge to edge across 120 units.
            GameObject tile = Kit.Make("Background" + (i + 1), parallaxObject, (i - 1) * 40f, 0f);
            Kit.Add<SpriteRenderer>(tile).sprite = Kit.Sprite("background", 40f, 20f);
            parallax.layers[i] = tile.transform;
        }
    }

    /// <summary>
    /// The HUD under LevelUIController (inactive until SetInGameUI): distance bar, dashboard, controls,
    /// bullets, warnings, the result screen, the pause window, the turbo tutorial and the fader on top.
    /// </summary>
    private static void BuildHud(LevelController level, GameObject prefabs)
    {
        GameObject canvas = Kit.Make("LevelCanvas");
        LevelTextController texts = Kit.Add<LevelTextController>(Kit.Make("LevelTextController", canvas));
        // The HUD root is created with its active flag false, as the summary says. Every HUD
        // element below is its child.
        GameObject uiObject = Kit.Make("LevelUIController", canvas, 0f, 0f, false);
        LevelUIController ui = Kit.Add<LevelUIController>(uiObject);
        ui.levelController = level;
        ui.levelTextController = texts;
        level.levelUIController = ui;

        GameObject bar = Kit.Make("DistanceBar", uiObject, 0f, 480f);
        ui.distanceBar = Kit.Add<Image>(bar);
        Kit.Rect(bar).sizeDelta = new Vector2(900f, 30f);
        // The distance and best markers and the three tents are made as children of the bar, so
        // they move with it.
        ui.distanceBarActualDistanceMarker = Kit.Rect("DistanceMarker", bar);
        ui.bestDistanceMarker = Kit.Rect("BestMarker", bar);
        ui.distanceBarTents = new[] { Kit.Rect("Tent1", bar), Kit.Rect("Tent2", bar), Kit.Rect("Tent3", bar) };

        GameObject dashboard = Kit.Make("Dashboard", uiObject, -700f, -400f);
        ui.fuelHand = Kit.Make("FuelNeedle", dashboard, -150f, 0f).transform;
        ui.speedHand = Kit.Make("SpeedNeedle", dashboard, 0f, 0f).transform;
        ui.turboHand = Kit.Make("TurboNeedle", dashboard, 150f, 0f).transform;
        ui.fuelIndicator = Kit.Make("FuelIndicator", dashboard, -150f, -60f);
        ui.turboIndicator = Kit.Make("TurboIndicator", dashboard, 150f, -60f);
        // Each needle gets a pair of angles, {left, right}; the speed needle sweeps ±120 and the
        // other two ±90.
        ui.fuelHandLeftRightAngle = new[] { 90f, -90f };
        ui.speedHandLeftRightAngle = new[] { 120f, -120f };
        ui.turboHandLeftRightAngle = new[] { 90f, -90f };

        // No field keeps a reference to these buttons; commands reach them by name through tap.
        Kit.Button("PauseButton", uiObject, 880f, 480f);
        Kit.Button("TiltLeftButton", uiObject, -300f, -420f);
        Kit.Button("TiltRightButton", uiObject, -100f, -420f);
        Kit.Button("GasPedal", uiObject, 820f, -400f);
        ui.turboButton = Kit.Button("TurboButton", uiObject, 600f, -400f).gameObject;
        ui.bulletBar = Kit.Make("BulletBar", uiObject, -500f, 480f);
        ui.bulletCounterText = Kit.Text("BulletCounter", ui.bulletBar);

        ui.warningTexts = new[]
        {
            Kit.Text("Warning1", uiObject, "", 0f, 250f, false),
            Kit.Text("Warning2", uiObject, "", 0f, 180f, false),
            Kit.Text("Warning3", uiObject, "", 0f, 110f, false),
        };

        BuildResultScreen(ui, texts, uiObject, prefabs);
        BuildPauseWindow(ui, texts, uiObject);

        // Parked at y -1550, below the screen, at the same spot as the result and pause windows.
        GameObject tutorial = Kit.Make("TurboTutorial", uiObject, 0f, -1550f, false);
        ui.turboTutorialWindow = Kit.Rect(tutorial);
        texts.turboWindow1Text = Kit.Text("TurboTutorial1", tutorial, "", 0f, 150f);
        texts.turboWindow2Text = Kit.Text("TurboTutorial2", tutorial, "", 0f, 50f);
        texts.turboWindow3Text = Kit.Text("TurboTutorial3", tutorial, "", 0f, -50f);
        Kit.Button("TurboTutorialCloseButton", tutorial, 0f, -200f);

        // Made last among the HUD children, after every window.
        ui.fader = Kit.Rect(Kit.Fader("LevelFader", uiObject, 1f, true).gameObject);
    }

    private static void BuildResultScreen(LevelUIController ui, LevelTextController texts, GameObject uiObject, GameObject prefabs)
    {
        GameObject window = Kit.Make("ResultScreen", uiObject, 0f, -1550f, false);
        ui.resultScreenWindow = Kit.Rect(window);
        // Each row's label goes to LevelTextController at x -400, and its value, difference and
        // coins go to LevelUIController at x 0, 200 and 400. The rows sit at y 200, 100, 0 and
        // -100.
        ui.resScrn_headerText = Kit.Text("ResultHeader", window, "", 0f, 400f);

        GameObject bar = Kit.Make("ResultDistanceBar", window, 0f, 300f);
        ui.resScrn_distanceBar = Kit.Add<Image>(bar);
        // The result bar starts empty.
        ui.resScrn_distanceBar.fillAmount = 0f;
        Kit.Rect(bar).sizeDelta = new Vector2(800f, 30f);
        ui.resScrn_bestDistanceMarker = Kit.Rect("ResultBestMarker", bar);

        texts.distanceText = Kit.Text("ResultDistanceLabel", window, "", -400f, 200f);
        ui.resScrn_distanceText = Kit.Text("ResultDistance", window, "", 0f, 200f);
        ui.resScrn_distanceDiffText = Kit.Text("ResultDistanceDiff", window, "", 200f, 200f);
        ui.resScrn_distanceCoinsText = Kit.Text("ResultDistanceCoins", window, "", 400f, 200f);
        texts.zombieHitsText = Kit.Text("ResultZombiesLabel", window, "", -400f, 100f);
        ui.resScrn_zombiesHitText = Kit.Text("ResultZombies", window, "", 0f, 100f);
        ui.resScrn_zombiesHitDiffText = Kit.Text("ResultZombiesDiff", window, "", 200f, 100f);
        ui.resScrn_zombiesHitCoinsText = Kit.Text("ResultZombiesCoins", window, "", 400f, 100f);
        texts.averageSpeedText = Kit.Text("ResultSpeedLabel", window, "", -400f, 0f);
        ui.resScrn_averageSpeedText = Kit.Text("ResultSpeed", window, "", 0f, 0f);
        ui.resScrn_averageSpeedDiffText = Kit.Text("ResultSpeedDiff", window, "", 200f, 0f);
        ui.resScrn_averageSpeedCoinsText = Kit.Text("ResultSpeedCoins", window, "", 400f, 0f);
        texts.totalCoinsText = Kit.Text("ResultTotalLabel", window, "", -400f, -100f);
        ui.resScrn_totalCoinsText = Kit.Text("ResultTotalCoins", window, "", 400f, -100f);
        ui.resScrn_totalCoinAnimPos = Kit.Make("ResultTotalCoinPosition", window, 400f, -100f);
        ui.resScrn_coinAnimParent = Kit.Make("ResultCoinAnimParent", window).transform;

        ui.resScrn_garageButton = Kit.Button("ResultGarageButton", window, -300f, -300f);
        // The garage button starts disabled, with its text at half alpha to match.
        ui.resScrn_garageButton.interactable = false;
        ui.resScrn_garageButtonText = Kit.Text("ResultGarageText", ui.resScrn_garageButton);
        ui.resScrn_garageButtonText.color = new Color(1f, 1f, 1f, 0.5f);
        texts.resultGarageText = ui.resScrn_garageButtonText;
        // The skip button is built with its active flag false.
        ui.resultScreenSkipGO = Kit.Button("ResultSkipButton", window, 0f, 0f, false).gameObject;

        GameObject ad = Kit.Make("ResultAd", window, 300f, -300f, false);
        ui.resScrn_adGO = ad;
        ui.resScrn_adButton = Kit.Button("ResultAdButton", ad);
        // The ad button also starts disabled, and a CanvasGroup is added to it.
        ui.resScrn_adButton.interactable = false;
        ui.resScrn_adButtonCG = Kit.Add<CanvasGroup>(ui.resScrn_adButton.gameObject);
        texts.adText = Kit.Text("ResultAdText", ui.resScrn_adButton, "", 0f, 30f);
        ui.resScrn_adRewardText = Kit.Text("ResultAdReward", ui.resScrn_adButton, "", 0f, -30f);
        ui.adButtonGlareRT = Kit.Rect("ResultAdGlare", ui.resScrn_adButton.gameObject, -120f, 0f, false);
        ui.resScrn_adCoinAnimPos = Kit.Make("ResultAdCoinPosition", ad);

        GameObject coin = Kit.Make("ResultAnimationCoin", prefabs);
        Kit.Add<Image>(coin).sprite = Kit.Sprite("coin");
        ui.animationCoinGO = coin;
        ui.coinAnimCurve = Kit.Bump();
        // Neutral white, negative red and positive green are kept as fields for LevelUIController
        // to use.
        ui.neutralColor = Color.white;
        ui.negativeColor = new Color(1f, 0.3f, 0.3f, 1f);
        ui.positiveColor = new Color(0.3f, 1f, 0.3f, 1f);
    }

    private static void BuildPauseWindow(LevelUIController ui, LevelTextController texts, GameObject uiObject)
    {
        GameObject window = Kit.Make("PauseWindow", uiObject, 0f, -1550f, false);
        ui.pauseWindow = Kit.Rect(window);
        texts.pauseText = Kit.Text("PauseHeader", window, "", 0f, 300f);
        texts.resumeText = Kit.Text("PauseResumeText", Kit.Button("PauseResumeButton", window, 0f, 150f));
        texts.restartText = Kit.Text("PauseRestartText", Kit.Button("PauseRestartButton", window, 0f, 50f));
        texts.garageText = Kit.Text("PauseGarageText", Kit.Button("PauseGarageButton", window, 0f, -50f));

        Button music = Kit.Button("PauseMusicButton", window, -100f, -200f);
        ui.musicButtonBg = music.GetComponent<Image>();
        ui.musicOffIcon = Kit.Text("PauseMusicOff", music, "X").gameObject;
        Button sound = Kit.Button("PauseSoundButton", window, 100f, -200f);
        ui.soundButtonBg = sound.GetComponent<Image>();
        ui.soundOffIcon = Kit.Text("PauseSoundOff", sound, "X").gameObject;
        // One pair of sprites, toggleOn then toggleOff, shared by the music and sound buttons.
        ui.btnBgs = Kit.Sprites("toggleOn", "toggleOff");
    }
}
