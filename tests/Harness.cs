using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the example in this process as a user would: its scene builders, its commands, and the
// engine stand-in's frames, without waiting on the clock.
static class Harness
{
    public static StringWriter output;

    public static void Start(bool callPocket = false)
    {
        PhotonNetwork.offlineMode = false;
        if (PhotonNetwork.connectionStateDetailed != ClientState.PeerCreated)
            PhotonNetwork.Disconnect();
        Engine.Clear();
        CoinStore.paid = false;
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        output = new StringWriter();
        Console.SetOut(output);
        Commands.paced = false;
        Scenes.Register(callPocket);
        Engine.LoadSceneNow("Login");
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    public static string Show()
    {
        return Engine.Show();
    }

    // The scene as the engine loads it, then its first frame.
    public static void Load(string scene)
    {
        Engine.LoadSceneNow(scene);
        Run("wait 0.1");
    }

    public static T Get<T>(string name) where T : Component
    {
        return Engine.Find(name).GetComponent<T>();
    }

    public static void LoginOffline(string name = "alice")
    {
        Run("type Username " + name, "click \"Play Offline\"", "wait 0.2");
    }

    // Logs in offline and starts a match against the computer for 100.
    public static void StartComputerMatch(bool callPocket = false)
    {
        Start(callPocket);
        LoginOffline();
        Run("click \"Computer 100\"", "wait 0.2");
    }

    public static PlayerAI Local()
    {
        return Get<PlayerAI>("Player 1");
    }

    public static PlayerAI Computer()
    {
        return Get<PlayerAI>("Computer");
    }

    // A soft shot of the local player: the given balls go to the shredder, the balls stop at once
    // and the next frame settles the turn.
    public static void Shoot(params string[] potted)
    {
        Run("slide \"Launch Slider\" 0", "click Launch");
        foreach (string ball in potted)
            Run("touch \"" + ball + "\" Shredder");
        Run("wait 0.1");
    }
}
