/*
 * Builds the game scene in code and steps it for the command loop. Register ties Build to the
 * scene name, and Build runs when the scene loads. Build creates the camera, managers, pooled
 * prefabs, snake, generator and UI, sets private fields through Engine.Serialize, and keeps the
 * snake and the game manager in static fields for callers. Frame advances the engine one frame and
 * then moves the camera after the snake. Run, Drag and Press are built from Frame calls, so the
 * camera follows after every step.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: what the game scene's file would hold, built from the project's own classes
/// with blank placeholder art, and the frames that the player runs, with the scene's camera rig and a
/// finger on the screen.
/// </summary>
public static class SceneGame
{
    /// <summary>
    /// Added to the snake's y on each frame, and used for the camera's starting y.
    /// </summary>
    private const float CameraAbove = 2.5f; // the camera's y above the snake's

    public static Snake snake;
    public static GameManager gameManager;
    /// <summary>
    /// Set by Build; Frame skips the camera move while it is missing.
    /// </summary>
    private static Camera camera;

    public static void Register()
    {
        // Build runs only when this scene loads, so the static fields stay empty until
        // Engine.LoadScene.
        Engine.RegisterScene("SceneGame", Build);
        // The menu's scripts are not in this code: its scene is empty.
        Engine.RegisterScene("SceneMenu", delegate { });
    }

    private static void Build()
    {
        camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The orthographic size is half the view's height, so the width is 2 × 2.5 × height/width
        // × width/height = 5 units, one unit per column.
        camera.orthographicSize = 2.5f * Screen.height / Screen.width; // five columns wide
        camera.transform.position = new Vector3(0f, CameraAbove, -10f);
        // The camera must already exist, because Background makes children of it.
        GameObject[] backGrounds = { Background("Background", 0.02f), Background("BackgroundStars", 0.05f) };
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("FirebaseManager").AddComponent<FirebaseManager>();
        LevelGame levelGame = new GameObject("LevelGame").AddComponent<LevelGame>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // Pools, by index: 5 is the full row of five blocks, 6 a block, 7 a wall, 18 a tail segment,
        // 21 a black hole; 13 to 17 are placeholders.
        GameObject row = Row();
        // The pool order is fixed because code fetches by index, as BoxController's
        // GetPooledObject(4) does for the box effect.
        GameObject[] prefabs =
        {
            Label(Item("Food", 0.6f)), Effect("EffectEat"), Effect("EffectStar"), Effect("EffectDeath"), Effect("EffectBox"),
            row, Block(), Body("Wall", 0.1f, 1f, false), Effect("ClawHit"), Effect("EffectDiamond"),
            Item("Stars", 0.6f), Item("Magnet", 0.6f), Item("Boomb", 0.6f), new GameObject("Placeholder13"), new GameObject("Placeholder14"),
            new GameObject("Placeholder15"), new GameObject("Placeholder16"), new GameObject("Placeholder17"), Shape("TailSnake", 0.6f, 0.6f), Item("RocketItem", 0.6f),
            Item("Power", 0.6f), Item("BlackHole", 1f)
        };
        prefabs[0].AddComponent<Food>();
        // A star is pulled in from within 3 units, at 10 units a second, while the magnet is on.
        Stars stars = prefabs[10].AddComponent<Stars>();
        Engine.Serialize(stars, "distanceMagnet", 3f);
        Engine.Serialize(stars, "speed", 10f);
        prefabs[18].AddComponent<TailSnake>();
        // Item makes trigger colliders, so the black hole's collider is switched to solid here.
        prefabs[21].GetComponent<BoxCollider2D>().isTrigger = false;
        ObjectPools pools = new GameObject("ObjectPools").AddComponent<ObjectPools>();
        // Each prefab gets a pool of five copies made up front.
        Engine.Serialize(pools, "theObjectPrefabs", prefabs.Select(p => new ObjectPrefabs { objectPool = Engine.Prefab(p), totalObject = 5 }).ToArray());

        GameObject head = Body("Snake", 1f, 1f, false);
        // The 1 by 1 body scaled by 0.8 gives a head 0.8 units wide.
        head.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        head.AddComponent<Rigidbody2D>();
        head.AddComponent<AudioSource>();
        Label(head);
        snake = head.AddComponent<Snake>();
        snake.positionFinal = Child(head, "PositionFinal").transform;
        snake.y_Offset = 0.5f;
        snake.spriteTailSnake = Blank(0.6f, 0.6f);
        snake.spriteTailSnakePower = Blank(0.6f, 0.6f);
        Engine.Serialize(snake, "speedDefault", 4f);
        Engine.Serialize(snake, "speedX", 25f);
        Engine.Serialize(snake, "deltaTimeSubtractIndext", 0.1f);
        Engine.Serialize(snake, "rocKet", Engine.Prefab(Shape("Rocket", 0.4f, 1f)));
        Engine.Serialize(snake, "spritePower", Blank(1f, 1f));
        levelGame.snake = snake;

        ObjectGenerator generator = new GameObject("ObjectGenerator").AddComponent<ObjectGenerator>();
        // The generator starts at the row's position, y -6.
        generator.transform.position = row.transform.position;
        Engine.Serialize(generator, "styleBoxFull", row.GetComponent<StyleBoxFull>());
        Engine.Serialize(generator, "backGrounds", backGrounds);

        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject canvas = new GameObject("Canvas");
        gameManager.snake = snake;
        gameManager.panelGameOver = Child(canvas, "PanelGameOver");
        gameManager.imageDelayBackMenu = Child(gameManager.panelGameOver, "ImageDelayBackMenu").AddComponent<Image>();
        gameManager.textDelayBackMenu = Child(gameManager.panelGameOver, "TextDelayBackMenu").AddComponent<Text>();
        // The panel stays hidden until game over, so a continue command does nothing before then.
        gameManager.panelGameOver.SetActive(false);
        gameManager.imageButtonRocket = Child(canvas, "ButtonRocket").AddComponent<Image>();
        gameManager.imageButtonBoomb = Child(canvas, "ButtonBoomb").AddComponent<Image>();
        gameManager.imageButtonPower = Child(canvas, "ButtonPower").AddComponent<Image>();
        Engine.Serialize(gameManager, "textScore", Child(canvas, "TextScore").AddComponent<Text>());
        Engine.Serialize(gameManager, "textStars", Child(canvas, "TextStars").AddComponent<Text>());

        AudioManager audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
        audioManager.effectVolumeDefault = audioManager.musicVolumeDefault = 1f;
        Engine.Serialize(audioManager, "musicSource", audioManager.gameObject.AddComponent<AudioSource>());
        Engine.Serialize(audioManager, "audioClips", new[] { "EatItem", "BomNo", "Khoan", "Hoden" }.Select(n => new AudioClip { name = n }).ToArray());
    }

    /// <summary>
    /// At 100 pixels per unit, the rect gives a sprite of width by height world units, centred on
    /// its pivot.
    /// </summary>
    private static Sprite Blank(float width, float height) => Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, width * 100f, height * 100f), new Vector2(0.5f, 0.5f), 100f);

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    private static GameObject Shape(string name, float width, float height)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>().sprite = Blank(width, height);
        return go;
    }

    private static GameObject Body(string name, float width, float height, bool isTrigger)
    {
        GameObject go = Shape(name, width, height);
        BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return go;
    }

    // A pick-up, tagged with its name.
    private static GameObject Item(string tag, float size)
    {
        GameObject go = Body(tag, size, size, true);
        go.tag = tag;
        return go;
    }

    // The number label at child 0/0.
    private static GameObject Label(GameObject go)
    {
        // Makes go/Canvas/Text, so GetChild(0).GetChild(0) on the object finds the Text.
        Child(Child(go, "Canvas"), "Text").AddComponent<Text>();
        return go;
    }

    private static GameObject Effect(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SkeletonAnimation>();
        Engine.Serialize(go.AddComponent<TimeDeactivate>(), "timeDefaulDeactivate", 1f);
        return go;
    }

    private static GameObject Block()
    {
        GameObject box = Label(Body("Box", 1f, 1f, false));
        box.layer = LayerMask.NameToLayer("Box");
        // Three band sprites, chosen by the snake's comparison of the box number with its length.
        Engine.Serialize(box.AddComponent<BoxController>(), "arrSprite", new[] { Blank(1f, 1f), Blank(1f, 1f), Blank(1f, 1f) });
        return box;
    }

    private static GameObject Row()
    {
        GameObject row = new GameObject("StyleBoxFull");
        GameObject[] boxes = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            boxes[i] = Block();
            boxes[i].transform.parent = row.transform;
            // i - 2 places the five boxes at x -2 to 2, one unit apart and centred on the row.
            boxes[i].transform.localPosition = new Vector3(i - 2, 0f);
        }
        Engine.Serialize(row.AddComponent<StyleBoxFull>(), "arrBox", boxes);
        row.transform.position = new Vector3(0f, -6f);
        return row;
    }

    private static GameObject Background(string name, float speed)
    {
        // Parented to the camera, so the backgrounds move with it.
        GameObject go = Child(camera.gameObject, name);
        go.AddComponent<MeshRenderer>();
        Engine.Serialize(go.AddComponent<ScrollBackground>(), "speed", speed);
        return go;
    }

    public static void Frame()
    {
        Engine.Frame();
        // The camera rig: the camera's y stays on the snake.
        if (camera)
        {
            // Only y follows the snake; x stays 0, and z stays -10, behind the z 0 plane.
            camera.transform.position = new Vector3(0f, snake.transform.position.y + CameraAbove, -10f);
        }
    }

    public static void Run(float seconds)
    {
        // The count is in fixed steps: with a step of 0.02 s, 0.5 s rounds to 25 frames.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i++)
        {
            Frame();
        }
    }

    /// <summary>A finger drags one column's width sideways (direction -1 or 1) over 0.5 s.</summary>
    public static void Drag(int direction)
    {
        // The finger starts at mid-width, a quarter of the way up the screen.
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 4f);
        for (int i = 0; i < 24; i++)
        {
            // At i = 23 the offset is direction × width/5, one fifth of the screen, which is one
            // of the five columns.
            Input.SetTouch(new Vector2(start.x + direction * i * Screen.width / 5f / 23f, start.y));
            Frame();
        }
        // Lifting the finger takes one more frame, so a drag runs 25 frames in all.
        Input.SetTouch(null);
        Frame();
    }

    /// <summary>Clicks a button, when it shows, and runs one frame.</summary>
    public static void Press(GameObject button, Action onClick)
    {
        // A hidden button ignores the press, but the frame still runs.
        if (button.activeInHierarchy)
        {
            onClick();
        }
        Frame();
    }
}
