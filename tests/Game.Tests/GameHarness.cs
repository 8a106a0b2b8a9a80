// Shared test harness: boots the Player's start object (GameMain) in-process, with its own data folder and an
// in-process GameServer, and drives it through the typed-command API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MiniJson;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameHarness : IDisposable
{
    public readonly GameServer.Server Server = new GameServer.Server(0);
    /// <summary>
    /// A new folder for each harness, so no test sees another's saved files. Dispose deletes it.
    /// </summary>
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public GameHarness(bool boot = true)
    {
        Directory.CreateDirectory(DataDir);
        // Set before Boot so the game saves and loads under DataDir. PkTests.NewPlayer points it
        // at a subfolder to make another player.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Server.Start();
        if (boot) Boot();
    }

    // the game's static fields as a new process has them (singletons unmade, flags at their defaults)
    static Dictionary<FieldInfo, object> statics_;

    // A fresh start of the game (as a new process would be) on the same data folder and server.
    public void Boot()
    {
        Engine.Reset();
        // Taken only once per test process, at the first boot, before any GameMain exists. Later
        // boots restore these values, so singletons and flags start over. Const and readonly
        // fields are skipped because SetValue cannot write them. Open generic types are skipped
        // because their statics cannot be read without type arguments.
        if (statics_ == null)
        {
            statics_ = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameMain).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) statics_[f] = f.GetValue(null);
        }
        // This has to run before GameMain is created, or the new GameMain would pick up singletons
        // left by the last start.
        foreach (var pair in statics_) pair.Key.SetValue(null, pair.Value);
        new GameObject("GameMain").AddComponent<GameMain>();
        // Set after the restore so the address lands on the socket manager this boot uses.
        SocketManager.GetInstance().SetIPAddress("127.0.0.1", Server.Port);
        Wait(2f);
    }

    public void Wait(float seconds) { Engine.Wait(seconds); }
    /// <summary>
    /// Each input waits 0.2 s so the game has reacted before the test reads the UI.
    /// </summary>
    public void Tap(string path) { PlayerCommands.Tap(path); Wait(0.2f); }
    public void Send(string path, string method, string arg = null) { PlayerCommands.Send(path, method, arg); Wait(0.2f); }
    public void Type(string path, string text) { PlayerCommands.Type(path, text); Wait(0.2f); }
    public string Show() { return PlayerCommands.Show(); }
    public GameObject Find(string path) { return PlayerCommands.Find(path); }
    public string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
    public JsonValue Saved(string name) { return HTUtility.ReadJsonFromFile(name); }
    // what the game prints (Debug.LogError among it) while action runs; action sees it as it grows
    public static string Output(Action<StringWriter> action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Console.SetOut changes output for the whole process. The finally block puts the old
        // writer back even when the action throws.
        Console.SetOut(output);
        try { action(output); } finally { Console.SetOut(console); }
        return output.ToString();
    }
    public GameServer.Player Me { get { return Server.Players[PlayerInfo.GetInstance().GpId]; } } // the player on the server

    public void Dispose()
    {
        Executors.ExecutionManager.GetInstance().Clear();
        Engine.Reset();
        Server.Stop();
        // Only IOException is ignored here.
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
