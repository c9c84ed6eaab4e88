// The host's part (what Unity would do): the two table scenes, "AI" (against the computer) and "Game" (online).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Table x -10..10, z -5..5 at y 0; pockets at the corners and the middle of the long sides.
    static readonly Vector3[] holePositions =
    {
        new Vector3(10, 0, 5), new Vector3(10, 0, -5), new Vector3(-10, 0, -5),
        new Vector3(-10, 0, 5), new Vector3(0, 0, 5), new Vector3(0, 0, -5)
    };
    // Rack slots, row by row from the apex at x = 5, hold these balls.
    static readonly int[] rack = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 6, 13, 14, 7, 15 };

    public static void BuildAI()
    {
        // Offline tables get GameManagerAI, TableAI and the other AI classes, and no PhotonViews.
        BuildTable(false);
    }

    public static void BuildGame()
    {
        BuildTable(true);
    }

    // Both scenes hold the same objects in the same order; online ones get the network classes and PhotonViews.
    static void BuildTable(bool online)
    {
        // The Game Manager is made first; holeDeclaration comes from callPocket, which Register
        // sets from the --call-pocket option.
        GameObject manager = Make("Game Manager");
        if (online)
        {
            manager.AddComponent<GameManager>().holeDeclaration = callPocket;
            // GameManager sends its RPCs through GetComponent<PhotonView>(), so the view must sit
            // on the manager's own object.
            manager.AddComponent<PhotonView>();
            Make<NetworkManager>("Network Manager");
        }
        else
        {
            manager.AddComponent<GameManagerAI>().holeDeclaration = callPocket;
        }
        Make<Bank>("Bank");
        // The camera, tagged MainCamera, sits 20 units above the table's centre.
        Make<Camera>("Main Camera", null, "MainCamera").transform.position = new Vector3(0, 20, 0);
        MakeAvatarManager();

        GameObject kindMenu = Make("Kind Menu");
        Transform ui = MakeCanvas("UI").transform;
        if (online)
        {
            KindMenu menu = kindMenu.AddComponent<KindMenu>();
            kindMenu.AddComponent<PhotonView>();
            // Only the online KindMenu gets Solid and Stripe buttons; KindMenuAI gets none.
            menu.solidButton = MakeButton("Solid", ui, menu.ChooseSolid);
            menu.stripeButton = MakeButton("Stripe", ui, menu.ChooseStripes);
        }
        else
        {
            kindMenu.AddComponent<KindMenuAI>();
        }
        MakeText("Info UI", ui, "", "Info UI");
        Make<Slider>("Launch Slider", ui, "Launch Slider");
        Button launch = Make<Button>("Launch", ui);
        // The launch listener is a component added to the button's own object, the online or the
        // AI variant.
        if (online)
            launch.onClick.AddListener(launch.gameObject.AddComponent<LaunchButton>().LaunchBall);
        else
            launch.onClick.AddListener(launch.gameObject.AddComponent<LaunchButtonAI>().LaunchBall);

        // Filled only offline, for the two PlayerAI objects below; online its slots stay null.
        PlayerPropertiesAI[] properties = new PlayerPropertiesAI[2];
        for (int id = 1; id <= 2; id++)
        {
            GameObject panel = Make("Player " + id + " Properties", ui);
            Text username = MakeText("Player " + id + " Name", panel.transform);
            Image timer = MakeImage("Player " + id + " Timer", panel.transform, new Sprite("timer"));
            // Each timer image starts hidden.
            timer.enabled = false;
            Image avatar = MakeImage("Player " + id + " Avatar", panel.transform);
            if (online)
            {
                PlayerProperties p = panel.AddComponent<PlayerProperties>();
                panel.AddComponent<PhotonView>();
                p.id = id;
                p.usernameUI = username;
                p.timer = timer;
                p.avatar = avatar;
            }
            else
            {
                PlayerPropertiesAI p = panel.AddComponent<PlayerPropertiesAI>();
                p.id = id;
                p.usernameUI = username;
                p.timer = timer;
                p.avatar = avatar;
                // Player id 1 goes to slot 0, id 2 to slot 1.
                properties[id - 1] = p;
            }
        }

        for (int player = 1; player <= 2; player++)
            MakeBallsPanel(player, ui, online);

        // One choose button per hole, in hole order; the hole loop below hands choose[i] to Hole i
        // + 1 and adds its Choose listener.
        Button[] choose = new Button[holePositions.Length];
        for (int i = 0; i < choose.Length; i++)
        {
            string name = "Choose " + (i + 1);
            choose[i] = Make<Button>(name, ui);
            choose[i].gameObject.AddComponent<Image>();
            MakeText(name + " Label", choose[i].transform, "Choose");
        }

        if (!online)
        {
            // Offline, the local Player 1 gets the first properties panel and the Computer, id 2,
            // the second, with avatar index 1 of the four sprites.
            PlayerAI you = Make<PlayerAI>("Player 1");
            you.isLocal = true;
            you.id = 1;
            you.properties = properties[0];
            PlayerAI computer = Make<PlayerAI>("Computer");
            computer.isLocal = false;
            computer.id = 2;
            computer.username = "Computer";
            computer.avatar = 1;
            computer.properties = properties[1];
        }

        GameObject cue = Make("Cue", null, "Cue");
        Make<SpriteRenderer>("Cue Sprite", cue.transform).sprite = new Sprite("cue");

        GameObject table = Make("Table");
        // The online Table gets four table materials and TableAI three; the orange one is online
        // only.
        if (online)
        {
            Table t = table.AddComponent<Table>();
            t.blueTable = new Material("blue table");
            t.greenTable = new Material("green table");
            t.redTable = new Material("red table");
            t.orangeTable = new Material("orange table");
        }
        else
        {
            TableAI t = table.AddComponent<TableAI>();
            t.blueTable = new Material("blue table");
            t.greenTable = new Material("green table");
            t.redTable = new Material("red table");
        }
        table.AddComponent<MeshRenderer>();
        // The box, 20 by 10, covers the table's x -10..10 and z -5..5.
        table.AddComponent<BoxCollider>().size = new Vector3(20, 1, 10);

        MakeWhiteBall(online);

        for (int n = 1; n <= 15; n++)
        {
            // The rack index is split into a row and a place in it: rows hold 1, 2, 3… slots, so
            // subtracting each row's size leaves the place. Ball 10, at slot 3: 3 > 0 gives row 1,
            // slot 2; 2 > 1 gives row 2, slot 0. It sits at x = 5 + 2 × 0.9 = 6.8, z = 0 − 2/2 =
            // −1, first of the third row; ball 8, slot 4, lands at that row's centre, z 0.
            int slot = System.Array.IndexOf(rack, n);
            int row = 0;
            while (slot > row)
                slot -= ++row;
            Vector3 position = new Vector3(5 + row * 0.9f, 0.5f, slot - row / 2f);
            // n − 1 modulo 8 repeats the seven colours for the stripes: balls 1 and 9 are yellow,
            // 7 and 15 brown. Ball 8 is taken out first, since its index 7 is past the seven-entry
            // array.
            BallColor colour = n == 8 ? BallColor.black : ballColours[(n - 1) % 8];
            // Balls 9 to 15 are stripes, 1 to 7 solids.
            GameObject ball = MakeBall("Ball " + n, position, colour, n > 8 ? BallKind.stripe : BallKind.solid, online);
            ball.AddComponent<LineRenderer>();
            Make<SpriteRenderer>("Ball " + n + " Sign", ball.transform).sprite = new Sprite("warning sign");
        }

        for (int i = 0; i < holePositions.Length; i++)
        {
            GameObject hole = Make("Hole " + (i + 1));
            hole.transform.position = holePositions[i];
            if (online)
            {
                Hole h = hole.AddComponent<Hole>();
                hole.AddComponent<PhotonView>();
                h.id = i + 1;
                h.chooseButton = choose[i];
                choose[i].onClick.AddListener(h.Choose);
            }
            else
            {
                HoleAI h = hole.AddComponent<HoleAI>();
                h.id = i + 1;
                h.chooseButton = choose[i];
                choose[i].onClick.AddListener(h.Choose);
            }
            // Each pocket is a trigger sphere at its hole's position.
            SphereCollider pocket = hole.AddComponent<SphereCollider>();
            pocket.isTrigger = true;
        }

        GameObject shredder = Make("Shredder");
        // The shredder floor sits 2 units below the table; its trigger box, 30 by 20, reaches 5
        // units past each table edge in x and z.
        shredder.transform.position = new Vector3(0, -2, 0);
        if (online)
        {
            shredder.AddComponent<Shredder>();
            shredder.AddComponent<PhotonView>();
        }
        else
        {
            shredder.AddComponent<ShredderAI>();
        }
        BoxCollider floor = shredder.AddComponent<BoxCollider>();
        floor.isTrigger = true;
        floor.size = new Vector3(30, 1, 20);
    }

    /// <summary>
    /// Each panel gets one icon per entry of ballColours, seven, named P1 Icon 1 to P1 Icon 7;
    /// every icon starts on the solid sprite and kind, with the stripe sprite kept for switching.
    /// </summary>
    static void MakeBallsPanel(int player, Transform ui, bool online)
    {
        GameObject panel = Make("Player " + player + " Balls", ui);
        if (online)
            panel.AddComponent<BallsUI>().player = player;
        else
            panel.AddComponent<BallsUIAI>().player = player;
        for (int i = 0; i < ballColours.Length; i++)
        {
            // The sprite names come from colours[i], which lists the same colours as
            // ballColours[i] in the same order.
            Sprite solid = new Sprite("solid " + colours[i]);
            Sprite stripe = new Sprite("stripe " + colours[i]);
            GameObject icon = MakeImage("P" + player + " Icon " + (i + 1), panel.transform, solid).gameObject;
            if (online)
            {
                BallUITexture texture = icon.AddComponent<BallUITexture>();
                icon.AddComponent<PhotonView>();
                texture.solid = solid;
                texture.stripe = stripe;
                texture.ballColor = ballColours[i];
                texture.ballKind = BallKind.solid;
            }
            else
            {
                BallUITextureAI texture = icon.AddComponent<BallUITextureAI>();
                texture.solid = solid;
                texture.stripe = stripe;
                texture.ballColor = ballColours[i];
                texture.ballKind = BallKind.solid;
            }
        }
    }

    static GameObject MakeBall(string name, Vector3 position, BallColor colour, BallKind kind, bool online)
    {
        GameObject ball = Make(name);
        ball.transform.position = position;
        AudioClip hitSound = new AudioClip("ball hit");
        if (online)
        {
            Ball b = ball.AddComponent<Ball>();
            b.ballColor = colour;
            b.ballKind = kind;
            b.collisionSound = hitSound;
            ball.AddComponent<PhotonView>();
        }
        else
        {
            BallAI b = ball.AddComponent<BallAI>();
            b.ballColor = colour;
            b.ballKind = kind;
            b.collisionSound = hitSound;
        }
        // Drag 1 slows rolling balls; the radius of 0.5 is half the rack's 1-unit spacing in z, so
        // neighbours in a row just touch.
        ball.AddComponent<Rigidbody>().drag = 1;
        ball.AddComponent<SphereCollider>().radius = 0.5f;
        ball.AddComponent<AudioSource>();
        return ball;
    }

    static void MakeWhiteBall(bool online)
    {
        // The white ball starts at x -5, mirroring the rack's apex at x 5 across the centre.
        GameObject white = MakeBall("White Ball", new Vector3(-5, 0.5f, 0), BallColor.white, BallKind.solid, online);
        // The launcher is typed as MonoBehaviour so either variant fits; the pattern matches below
        // assign the same fields to whichever was added.
        MonoBehaviour launcher = online ? white.AddComponent<WhiteBallLauncher>() : white.AddComponent<WhiteBallLauncherAI>();
        SpriteRenderer arrows = Make<SpriteRenderer>("Arrows", white.transform);
        arrows.sprite = new Sprite("arrows");
        BoxCollider trigger = Make<BoxCollider>("Free Ball Trigger", white.transform);
        trigger.isTrigger = true;
        LineRenderer aimLine = Make<LineRenderer>("Aim Line", white.transform);
        aimLine.startWidth = 0.05f;
        aimLine.gameObject.AddComponent<LineCollider>().isTrigger = true;

        // The outline and Threshold are root objects at the table's centre, not children of the
        // white ball.
        GameObject outline = Make("White Ball Outline");
        outline.transform.position = new Vector3(0, 0.5f, 0);
        outline.AddComponent<WhiteBallOutline>();
        outline.AddComponent<LineRenderer>();
        SphereCollider outlineCollider = outline.AddComponent<SphereCollider>();
        outlineCollider.isTrigger = true;
        outlineCollider.radius = 0.5f;
        Threshold threshold = Make<Threshold>("Threshold");
        threshold.transform.position = new Vector3(0, 0.5f, 0);
        threshold.lineRenderer = aimLine;

        AudioClip launchSound = new AudioClip("launch");
        if (launcher is WhiteBallLauncher l)
        {
            l.outline = outline;
            l.threshold = threshold.transform;
            l.arrows = arrows;
            l.trigger = trigger;
            l.launchSound = launchSound;
            // The launcher gets the table's x bounds and, as tableYUp and tableYDown, its z
            // bounds, since the table lies in the x-z plane.
            l.tableXLeft = -10;
            l.tableXRight = 10;
            l.tableYUp = 5;
            l.tableYDown = -5;
        }
        else if (launcher is WhiteBallLauncherAI a)
        {
            a.outline = outline;
            a.threshold = threshold.transform;
            a.arrows = arrows;
            a.trigger = trigger;
            a.launchSound = launchSound;
            a.tableXLeft = -10;
            a.tableXRight = 10;
            a.tableYUp = 5;
            a.tableYDown = -5;
        }
    }
}
