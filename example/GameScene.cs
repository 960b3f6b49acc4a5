/*
 * Builds every object the game needs in code, wires their fields to each other, and returns a
 * GameScene whose public fields the host uses to drive and report on the game. Build runs top to
 * bottom: the camera and its two attack markers, then the Controllers object that carries sound,
 * input, the terrain factory and the game controller. After those come the prefabs for the star,
 * segments and attacks, then the canvas windows and HUD, and last the scrolling background.
 * Prefabs are marked with Engine.MakeAsset so that they serve as templates for copies. Later
 * blocks read locals made by earlier ones, so a block cannot move above the ones it reads from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's scene holds, wired as the scene wires them. Art is a
/// blank placeholder: a named Sprite.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Build fills these fields, and Program reads Ninja, Hud, Settings and the five windows from
    /// them, so any of those left null breaks the status line or a command.
    /// </summary>
    public Camera Camera;
    public Ninja Ninja;
    public GameController GameController;
    public MainMenu MainMenu;
    public Settings Settings;
    public Tutorial Tutorial;
    public LeaderBoard LeaderBoard;
    public CreditsWindow CreditsWindow;
    public InGameHud Hud;
    public TerrainSegmentFactory Factory;
    public TerrainController Terrain;
    public ScrollingObject ScrollingObject;
    /// <summary>
    /// Holds the three background path points in left-to-right order, and the cloud starts out
    /// aiming at the first.
    /// </summary>
    public List<PathPoint> PathPoints = new List<PathPoint>();

    /// <summary>
    /// Each call creates a fresh, complete set of objects, since nothing here is cached or reused.
    /// </summary>
    public static GameScene Build()
    {
        var scene = new GameScene();

        // The MainCamera tag is what Camera.main finds, and GameController relies on it for the
        // camera's start position and for its below-view test.
        GameObject cameraObject = Make("Main Camera", null, 0, 0, "MainCamera");
        scene.Camera = cameraObject.AddComponent<Camera>();
        FollowingCamera followingCamera = cameraObject.AddComponent<FollowingCamera>();
        AudioListener audioListener = cameraObject.AddComponent<AudioListener>();
        // As a child of the camera at local (8.5, -2.1), the shoot marker stays at the same spot
        // in view however far the camera has followed along x. CheckDistance is set only on this
        // marker, and the drop marker keeps its default.
        EnemyMoveToPosition shootPosition = Make("ShootPosition", cameraObject.transform, 8.5f, -2.1f).AddComponent<EnemyMoveToPosition>();
        shootPosition.transform.Rotate(new Vector3(0, 0, 180));
        shootPosition.CheckDistance = 3;
        // Drop attacks start 4 above the camera centre, and GameController lets
        // PositionIntercepted adjust that spot from the ninja's position.
        EnemyMoveToPosition dropPosition = Make("DropPosition", cameraObject.transform, 0, 4).AddComponent<EnemyMoveToPosition>();

        GameObject controllers = Make("Controllers", null, 0, 0);
        SoundsEngineController sounds = controllers.AddComponent<SoundsEngineController>();
        // The AudioSource sits on the Controllers object, and every Play method of
        // SoundsEngineController goes through this single source.
        sounds.AudioSourceRef = controllers.AddComponent<AudioSource>();
        sounds.ThudClip = new AudioClip { name = "Thud" };
        sounds.ThrowingClip = new AudioClip { name = "Throw" };
        sounds.JumpClip = new AudioClip { name = "Jump" };
        sounds.FloatClip = new AudioClip { name = "Float" };

        // The star is kinematic and has a trigger collider of radius 0.15, so its own script moves
        // it and it reports overlaps instead of being pushed.
        GameObject star = Make("ThrowingStar", null, 0, 0);
        star.AddComponent<Rigidbody2D>().isKinematic = true;
        star.AddComponent<CircleCollider2D>().isTrigger = true;
        star.GetComponent<CircleCollider2D>().radius = 0.15f;
        star.AddComponent<ThrowingStar>().AditionalSpeed = 6;
        star.GetComponent<ThrowingStar>().LiveTime = 2;
        Engine.MakeAsset(star);

        // The ninja's body is the only one left dynamic, so physics rather than a script moves it,
        // and its collider has radius 0.31.
        GameObject ninjaObject = Make("Ninja", null, 0, -1);
        ninjaObject.AddComponent<Rigidbody2D>();
        ninjaObject.AddComponent<CircleCollider2D>().radius = 0.31f;
        ninjaObject.AddComponent<Animator>();
        Ninja ninja = scene.Ninja = ninjaObject.AddComponent<Ninja>();
        ninja.ThrowingStarRef = star.GetComponent<ThrowingStar>();
        // The input controller sits on Controllers, not on the ninja. It reads Space and T, which
        // Program's down and up commands press and release.
        ninja.InputControllerRef = controllers.AddComponent<InputController>();
        ninja.SoundEngineControllerRef = sounds;
        ninja.FollowingCamera = followingCamera;
        // GameController passes MaxSpeedStep to IncreaseMaxSpeed at each difficulty step, and it
        // steps only while AtMaxSpeed is true.
        ninja.MaxJumpVelocity = 8;
        ninja.JumpPower = 5;
        ninja.DoubleJumpPower = 5;
        ninja.MaxSpeed = 8;
        ninja.MinSpeed = 4;
        ninja.Acceleration = 0.05f;
        ninja.TouchHoldLength = 0.2f;
        ninja.MaxHoldTime = 1;

        // Pooled segments are parked at y -100, far below the terrain row at y -3.
        GameObject pool = Make("SegmentPool", null, 0, -100);
        scene.Factory = controllers.AddComponent<TerrainSegmentFactory>();
        scene.Factory.SegmentPool = pool;
        scene.Factory.NoOfClonesToCreate = 3;
        scene.Factory.FixedDebugSequence = new int[0];
        // There are two segment kinds. The flat one has step 0 and its platform at x 12, and the
        // other raises its middle ground box by 0.25 and has its platform at x 5.
        scene.Factory.SpawnableTerrainSegmentPrefabs = new List<TerrainSegment>
        {
            Segment("Flat Segment", 0, 12),
            Segment("Step Segment", 0.25f, 5),
        };
        // LaySegment puts the first segment's left stitch point at this origin, (-8.89, -3).
        scene.Terrain = Make("Terrain", null, -8.89f, -3).AddComponent<TerrainController>();
        scene.Terrain.FactoryRef = scene.Factory;
        // ResetTerrain lays SegmentsAhead + 1 = 4 segments, and SegmentEntred keeps 3 beyond the
        // entered one. If the factory returns null, laying stops early with fewer.
        scene.Terrain.SegmentsAhead = 3;

        // Both shots fly left along x from ShootPosition. FlyingWeapon moves at 8 units a second
        // with a 0.5 by 0.5 trigger, and KuniAttack moves at 10 with a 0.6 by 0.2 trigger.
        var attacks = new List<PrefabStructure>
        {
            Shot<FlyingWeapon>("FlyingWeapon", -8, 0.5f, 0.5f),
            Shot<KuniAttack>("KuniAttack", -10, 0.6f, 0.2f),
        };
        GameObject spike = Make("SpikeDropAttack", null, 0, 0);
        spike.AddComponent<SpikeDropAttack>().LiveTime = 4;
        spike.GetComponent<SpikeDropAttack>().FlipForce = 100;
        // The spike gets two colliders: a solid 0.5 square and a 0.6 trigger square around it.
        Box(spike, 0.5f, 0.5f, false);
        Box(spike, 0.6f, 0.6f, true);
        Engine.MakeAsset(spike);
        // This entry is tagged Drop, so GameController spawns it at DropPosition. Its random pick
        // gives each of the three prefabs a 1 in 3 chance.
        attacks.Add(new PrefabStructure { ObjectPrefab = spike, Attack = PrefabStructure.AttackType.Drop });

        GameController gameController = scene.GameController = controllers.AddComponent<GameController>();
        gameController.NinjaRef = ninja;
        gameController.TerrainControllerRef = scene.Terrain;
        gameController.AttackPrefabs = attacks;
        gameController.ShootPosition = shootPosition;
        gameController.DropPosition = dropPosition;
        // An attack spawns every 2 seconds of PLAYING time, and difficulty can rise every 5
        // seconds, but only while the ninja is at max speed.
        gameController.AttackInterval = 2;
        gameController.DifficultyInterval = 5;
        gameController.MaxSpeedStep = 1;

        GameObject canvas = Make("Canvas", null, 0, 0);
        MainMenu menu = scene.MainMenu = Make("MainMenu", canvas.transform, 0, 0).AddComponent<MainMenu>();
        menu.FirstStar = Make("FirstStar", menu.transform, -1, 0).AddComponent<Image>();
        menu.SecondStar = Make("SecondStar", menu.transform, 0, 0).AddComponent<Image>();
        menu.ThirdStar = Make("ThirdStar", menu.transform, 1, 0).AddComponent<Image>();
        menu.GoldStar = new Sprite { name = "GoldStar" };
        menu.BlackStar = new Sprite { name = "BlackStar" };
        menu.GameController = gameController;
        menu.NinjaRef = ninja;
        // The menu and the controller point at each other, and GameController calls
        // MainMenuRef.Reset when a dying ninja leaves the view.
        gameController.MainMenuRef = menu;

        // Window<T> creates each window inactive, so right after Build only MainMenu is active and
        // Status prints windows=[MainMenu].
        Settings settings = menu.Settings = scene.Settings = Window<Settings>("Settings", canvas);
        settings.AudioListener = audioListener;
        settings.VolumeSlider = Make("VolumeSlider", settings.transform, 0, 0).AddComponent<Slider>();
        settings.ShowAddsButton = Make("ShowAddsButton", settings.transform, 0, -1);
        settings.LeavesOn = Make("LeavesOn", settings.transform, 0, -2).AddComponent<Toggle>();

        Tutorial tutorial = menu.TutorialWindow = scene.Tutorial = Window<Tutorial>("Tutorial", canvas);
        tutorial.GameControllerRef = gameController;
        tutorial.Pages = new List<GameObject>();
        // Pages 1 to 3 all sit at the tutorial's origin, one object per page.
        for (int page = 1; page <= 3; page++)
        {
            tutorial.Pages.Add(Make("Page " + page, tutorial.transform, 0, 0));
        }
        menu.LeaderBoard = scene.LeaderBoard = Window<LeaderBoard>("LeaderBoard", canvas);
        menu.CreditsWindow = scene.CreditsWindow = Window<CreditsWindow>("CreditsWindow", canvas);

        InGameHud hud = scene.Hud = Make("InGameHud", canvas.transform, 0, 0).AddComponent<InGameHud>();
        hud.ScoreLabel = Make("ScoreLabel", hud.transform, 0, 0).AddComponent<Text>();
        hud.MultiplierLabel = Make("MultiplierLabel", hud.transform, 0, 0).AddComponent<Text>();
        hud.DifficultyOuter = Make("DifficultyOuter", hud.transform, 0, 0).AddComponent<Image>();
        hud.DifficultyInner = Make("DifficultyInner", hud.transform, 0, 0).AddComponent<Image>();
        hud.DifficultyText = Make("DifficultyText", hud.transform, 0, 0).AddComponent<Text>();
        hud.DifficultyFadeOutSpeed = 0.5f;
        gameController.InGameHudRef = hud;

        GameObject background = Make("Background", null, 0, 0);
        background.AddComponent<ScrollingPath>().Loop = true;
        settings.Leaves = Make("Leaves", background.transform, 0, 3);
        // The three points run from (-8, 2) through (0, 3) to (8, 2) in Background-local space.
        foreach (Vector2 point in new[] { new Vector2(-8, 2), new Vector2(0, 3), new Vector2(8, 2) })
        {
            scene.PathPoints.Add(Make("PathPoint", background.transform, point.x, point.y).AddComponent<PathPoint>());
        }
        scene.ScrollingObject = Make("Cloud", background.transform, -8, 2).AddComponent<ScrollingObject>();
        scene.ScrollingObject.ScrollingSpeed = 2;
        // The cloud starts at (-8, 2), which is the same spot as its first target, so it begins
        // with no distance left to that point.
        scene.ScrollingObject.CurrentPathTarget = scene.PathPoints[0];
        return scene;
    }

    /// <summary>
    /// A segment prefab: level ground boxes whose edges stand at one height, a step of the given
    /// height between them, and a platform that the randomizer shows or hides.
    /// </summary>
    static TerrainSegment Segment(string name, float step, float platformX)
    {
        GameObject root = Make(name, null, 0, 0);
        TerrainSegment segment = root.AddComponent<TerrainSegment>();
        segment.BoxColliderHeight = 20;
        // The ground boxes meet edge to edge over 0 to 20: 10 wide at 5 covers 0 to 10, 5 wide at
        // 12.5 covers 10 to 15, and 5 wide at 17.5 covers 15 to 20. Only the middle box is raised
        // by step.
        Box(Make("Ground", root.transform, 5, 0, "Ground"), 10, 1, false);
        Box(Make("Ground", root.transform, 12.5f, step, "Ground"), 5, 1, false);
        Box(Make("Ground", root.transform, 17.5f, 0, "Ground"), 5, 1, false);
        GameObject platform = Make("Platform", root.transform, platformX, 2.2f, "Ground Platfrom");
        Box(platform, 3, 0.3f, false);
        TerrainRandomizer randomizer = root.AddComponent<TerrainRandomizer>();
        randomizer.TerrainObjects = new List<TerrainObject>();
        // TerrainObjects stays empty, so the platform is the only object the randomizer can show
        // or hide.
        randomizer.ShowHideTerrainObjects = new List<TerrainObject> { platform.AddComponent<TerrainObject>() };
        Engine.MakeAsset(root);
        return segment;
    }

    /// <summary>
    /// Makes a kinematic prefab with one trigger box, a speed along x only and a LiveTime of 4,
    /// then wraps it as a Shoot entry.
    /// </summary>
    static PrefabStructure Shot<T>(string name, float speed, float width, float height) where T : Attack
    {
        GameObject shot = Make(name, null, 0, 0);
        shot.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(shot, width, height, true);
        T attack = shot.AddComponent<T>();
        attack.Speed = new Vector2(speed, 0);
        attack.LiveTime = 4;
        Engine.MakeAsset(shot);
        return new PrefabStructure { ObjectPrefab = shot, Attack = PrefabStructure.AttackType.Shoot };
    }

    /// <summary>
    /// The window starts inactive, and UIWindow.Show is what turns it on.
    /// </summary>
    static T Window<T>(string name, GameObject canvas) where T : MonoBehaviour
    {
        GameObject window = Make(name, canvas.transform, 0, 0);
        window.SetActive(false);
        return window.AddComponent<T>();
    }

    /// <summary>
    /// Each call adds a new collider, so calling it twice on one object gives two colliders, as the
    /// spike uses.
    /// </summary>
    static void Box(GameObject gameObject, float width, float height, bool trigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent, or to the
    /// world when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }
}
