// The host's part (what Unity would do): the scene list, loading each scene's objects, and the wheel's physics.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Set by Register and read by BuildTable each time a table scene is built.
    /// </summary>
    static bool callPocket;
    /// <summary>
    /// Keeps a second Register call from subscribing WheelPhysics to FrameStarted twice.
    /// </summary>
    static bool wheelPhysicsOn;
    /// <summary>
    /// The segment last reported as touching the pointer; it is kept across frames and scenes.
    /// </summary>
    static GameObject touchedSegment;

    /// <summary>
    /// Seven entries, parallel to ballColours: colours[i] names the sprites for ballColours[i].
    /// </summary>
    public static readonly string[] colours = { "yellow", "blue", "red", "purple", "orange", "green", "brown" };
    static readonly BallColor[] ballColours =
    {
        BallColor.yellow, BallColor.blue, BallColor.red, BallColor.purple, BallColor.orange, BallColor.green, BallColor.brown
    };

    /// <summary>
    /// Program calls this before loading Login, so every scene name resolves and the prefab pool
    /// exists before GameManager instantiates a Player.
    /// </summary>
    public static void Register(bool callPocketRule)
    {
        callPocket = callPocketRule;
        Engine.RegisterScene("Login", BuildLogin);
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("Avatars", BuildAvatars);
        Engine.RegisterScene("Wheel", BuildWheel);
        Engine.RegisterScene("Shop", BuildShop);
        Engine.RegisterScene("AI", BuildAI);
        Engine.RegisterScene("Game", BuildGame);
        // The three example scenes share one builder that differs only in its title.
        Engine.RegisterScene("Game Scene Example", () => BuildExample("Game Scene Example"));
        Engine.RegisterScene("Main Screen Scene", () => BuildExample("Main Screen Scene"));
        Engine.RegisterScene("Cue Shop Scene", () => BuildExample("Cue Shop Scene"));
        PhotonNetwork.PrefabPool = new PrefabPool();
        if (!wheelPhysicsOn)
        {
            Engine.FrameStarted += WheelPhysics;
            wheelPhysicsOn = true;
        }
    }

    // ButtonScript's three scenes.
    public static void BuildExample(string title)
    {
        ButtonScript buttons = Make<ButtonScript>("Button Script");
        Transform canvas = MakeCanvas("Canvas").transform;
        MakeText("Title", canvas, title);
        MakeButton("Play", canvas, () => buttons.PlayButton(""));
        MakeButton("Menu", canvas, () => buttons.MenuButton(""));
        MakeButton("Cue Shop", canvas, () => buttons.CueShop(""));
    }

    // The segment under the pointer touches the pointer; the one before is parted from it.
    static void WheelPhysics()
    {
        // Runs at every frame start, so in scenes without a wired Wheel it returns at once.
        Wheel wheel = Object.FindObjectOfType<Wheel>();
        if (wheel == null || wheel.wheel == null || wheel.pointer == null)
            return;
        WheelReward[] segments = wheel.wheel.GetComponentsInChildren<WheelReward>();
        if (segments.Length == 0)
            return;
        float size = 360f / segments.Length;
        // The disc's angle is measured as 90° minus its rotation, and the double modulo folds C#'s
        // negative remainders into 0..360. With eight segments of 45°: z 30 gives 60 and index 1
        // (Segment 2); z 120 gives -30, folded to 330, and index 7.
        float angle = ((90f - wheel.wheel.transform.eulerAngles.z) % 360f + 360f) % 360f;
        GameObject segment = segments[(int)(angle / size) % segments.Length].gameObject;
        // Touch fires only when the pointer enters a new segment, not every frame.
        if (segment == touchedSegment)
            return;
        // The old segment is parted before the new one is touched.
        if (touchedSegment != null)
            Engine.Part(wheel.pointer, touchedSegment);
        Engine.Touch(wheel.pointer, segment);
        touchedSegment = segment;
    }

    // Object helpers: a child is made at its parent's position.

    static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        if (tag != null)
            go.tag = tag;
        return go;
    }

    static T Make<T>(string name, Transform parent = null, string tag = null) where T : Component, new()
    {
        return Make(name, parent, tag).AddComponent<T>();
    }

    static Canvas MakeCanvas(string name)
    {
        return Make<Canvas>(name);
    }

    static Text MakeText(string name, Transform parent, string text = "", string tag = null)
    {
        Text ui = Make<Text>(name, parent, tag);
        ui.text = text;
        return ui;
    }

    static Image MakeImage(string name, Transform parent, Sprite sprite = null, string tag = null)
    {
        Image image = Make<Image>(name, parent, tag);
        image.sprite = sprite;
        return image;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Sprite[] Avatars()
    {
        // Each call makes a new array of four sprites, so callers never share one.
        return new Sprite[] { new Sprite("avatar 0"), new Sprite("avatar 1"), new Sprite("avatar 2"), new Sprite("avatar 3") };
    }

    static AvatarManager MakeAvatarManager()
    {
        AvatarManager avatarManager = Make<AvatarManager>("Avatar Manager");
        avatarManager.avatars = Avatars();
        return avatarManager;
    }
}
