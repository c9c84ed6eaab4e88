// The host's part (what Unity would do): the menu scenes' objects, inspector values and button wiring.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void BuildLogin()
    {
        // Every builder makes its objects in call order; the Login component is wired to the
        // Username field and the Error text made just before it.
        Transform canvas = MakeCanvas("Canvas").transform;
        InputField username = Make<InputField>("Username", canvas);
        Text error = MakeText("Error", canvas, "", "ErrorUI");
        Login login = Make<Login>("Login");
        login.usernameInput = username;
        login.errorUI = error;
        // The lambdas capture the Login made here; the flag is true for the offline button and
        // false for the online one.
        MakeButton("Play Offline", canvas, () => login.LoginToMaster(true));
        MakeButton("Play Online", canvas, () => login.LoginToMaster(false));
        MakeButton("Delete Data", canvas, login.DeleteAll);
        Make<NetworkManager>("Network Manager");
        Make<Bank>("Bank");
    }

    public static void BuildMain()
    {
        // The lobby canvas is kept as a Canvas because the Loading component below needs it along
        // with the loading canvas.
        Canvas lobbyMenu = MakeCanvas("Lobby Menu");
        Transform menu = lobbyMenu.transform;
        // The Player Name text carries a PlayerName component, while the separate Online Name text
        // goes to MainMenuManager.
        MakeText("Player Name", menu).gameObject.AddComponent<PlayerName>();
        Text onlineName = MakeText("Online Name", menu);
        Make<MainMenuManager>("Main Menu Manager").playerNameUI = onlineName;
        MakeText("Tip", menu).gameObject.AddComponent<Tips>();
        MakeImage("Avatar Display", menu, null, "Avatar Display");
        Text error = MakeText("Error", menu, "", "ErrorUI");

        LobbyManager lobby = Make<LobbyManager>("Lobby Manager");
        // Only the six online play buttons are collected; the array becomes
        // OfflineModeManager.buttonsToDisable below, and the Computer buttons stay out of it.
        Button[] play =
        {
            MakeButton("Play 100", menu, lobby.Play100),
            MakeButton("Play 500", menu, lobby.Play500),
            MakeButton("Play 1000", menu, lobby.Play1000),
            MakeButton("Play 5000", menu, lobby.Play5000),
            MakeButton("Play 20000", menu, lobby.Play20000),
            MakeButton("Play 50000", menu, lobby.Play50000)
        };
        AILoader aiLoader = Make<AILoader>("AI Loader");
        // Buttons and AILoader methods pair in order: Computer 100 calls LoadAIWage1, up to
        // Computer 50000 calling LoadAIWage6.
        MakeButton("Computer 100", menu, aiLoader.LoadAIWage1);
        MakeButton("Computer 500", menu, aiLoader.LoadAIWage2);
        MakeButton("Computer 1000", menu, aiLoader.LoadAIWage3);
        MakeButton("Computer 5000", menu, aiLoader.LoadAIWage4);
        MakeButton("Computer 20000", menu, aiLoader.LoadAIWage5);
        MakeButton("Computer 50000", menu, aiLoader.LoadAIWage6);

        WheelLoader wheelLoader = Make<WheelLoader>("Wheel Loader");
        wheelLoader.errorUI = error;
        MakeButton("Wheel", menu, wheelLoader.LoadWheel);
        // The Shop button's listener is GoBackToLobby on a ShopShortcutButton made inline for it.
        MakeButton("Shop", menu, Make<ShopShortcutButton>("Shop Shortcut").GoBackToLobby);
        LevelManager levelManager = Make<LevelManager>("Level Manager");
        // Passes the scene name "Avatars", which Scenes.Register maps to BuildAvatars, to
        // LevelManager.
        MakeButton("Avatars", menu, () => levelManager.LoadLevel("Avatars"));
        NetworkManager network = Make<NetworkManager>("Network Manager");
        MakeButton("Log Out", menu, network.DisconnectFromMasterServer);
        ButtonScript buttons = Make<ButtonScript>("Button Script");
        MakeButton("Cue Shop", menu, () => buttons.CueShop(""));

        Canvas loadingMenu = MakeCanvas("Loading Menu");
        // The loading canvas starts disabled, and its bar starts empty at fill 0.
        loadingMenu.enabled = false;
        Image bar = MakeImage("Loading Bar", loadingMenu.transform, new Sprite("loading bar"));
        bar.fillAmount = 0;
        Loading loading = bar.gameObject.AddComponent<Loading>();
        loading.lobbyMenu = lobbyMenu;
        loading.loadingMenu = loadingMenu;
        // avatars is set before AvatarImage reads element 0; Avatars() returns four new sprites,
        // so this array is separate from the Avatar Manager's.
        loading.avatars = Avatars();
        loading.AvatarImage = MakeImage("Loading Avatar", loadingMenu.transform, loading.avatars[0]);

        Make<OfflineModeManager>("Offline Mode Manager").buttonsToDisable = play;
        Make<AdmobAdManager>("Ad Manager");
        MakeAvatarManager();
        Make<Bank>("Bank");
    }

    public static void BuildAvatars()
    {
        AvatarManager avatarManager = MakeAvatarManager();
        LevelManager levelManager = Make<LevelManager>("Level Manager");
        Transform canvas = MakeCanvas("Canvas").transform;
        // One button per avatar sprite, four from Avatars(), named Avatar 0 to Avatar 3.
        for (int i = 0; i < avatarManager.avatars.Length; i++)
        {
            // Each lambda needs its own copy of the index: capturing i itself would share the loop
            // variable, and every button would pass its final value, 4.
            int index = i;
            Button button = MakeButton("Avatar " + i, canvas, () => avatarManager.SelectAvatar(index));
            button.gameObject.AddComponent<Image>().sprite = avatarManager.avatars[i];
        }
        MakeButton("Back", canvas, () => levelManager.LoadLevel("Main"));
    }

    public static void BuildWheel()
    {
        Transform canvas = MakeCanvas("Canvas").transform;
        GameObject disc = MakeImage("Wheel Disc", canvas, new Sprite("wheel")).gameObject;
        // Eight segments, Segment 1 to Segment 8, are children of the disc with their coin amounts
        // as text; WheelPhysics divides 360° by the number of WheelReward children, giving 45°
        // each.
        string[] coins = { "50", "100", "150", "200", "250", "300", "400", "500" };
        for (int i = 0; i < coins.Length; i++)
        {
            GameObject segment = MakeText("Segment " + (i + 1), disc.transform, coins[i]).gameObject;
            segment.AddComponent<WheelReward>();
            // Segments and pointer both get a Collider2D, the pair that WheelPhysics reports as
            // touching and parted.
            segment.AddComponent<Collider2D>();
        }
        GameObject pointer = MakeImage("Pointer", canvas, new Sprite("pointer")).gameObject;
        pointer.AddComponent<WheelPointer>();
        pointer.AddComponent<Collider2D>();
        GameObject rewardPanel = MakeImage("Reward", canvas, new Sprite("reward panel")).gameObject;
        Text rewardText = MakeText("Reward Text", rewardPanel.transform);
        // The panel's text child is made before the panel is deactivated, and Wheel holds a
        // reference to it through rewardText.
        rewardPanel.SetActive(false);

        Wheel wheel = Make<Wheel>("Wheel");
        wheel.wheel = disc;
        wheel.pointer = pointer;
        wheel.rewardGO = rewardPanel;
        wheel.rewardText = rewardText;
        wheel.rotationSpeed = 5;
        wheel.rotationDecreasePerSecond = 2.5f;
        Make<Bank>("Bank");
    }

    public static void BuildShop()
    {
        Shop shop = Make<Shop>("Shop");
        LevelManager levelManager = Make<LevelManager>("Level Manager");
        Transform canvas = MakeCanvas("Canvas").transform;
        // Each coin button passes a product id and the matching Shop callback to CoinStore.Buy:
        // coins_100 with pack 1, coins_1000 with pack 2, coins_2000 with pack 3.
        MakeButton("Coins 100", canvas, () => CoinStore.Buy("coins_100", shop.OnPurchaseCoinPack1));
        MakeButton("Coins 1000", canvas, () => CoinStore.Buy("coins_1000", shop.OnPurchaseCoinPack2));
        MakeButton("Coins 2000", canvas, () => CoinStore.Buy("coins_2000", shop.OnPurchaseCoinPack3));
        MakeButton("Back", canvas, () => levelManager.LoadLevel("Main"));
        Make<Bank>("Bank");
    }
}
