using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as the example joins it: its own server stand-in, PlayerPrefs file and scene, stepped
/// fast with each HTTP answer awaited.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly Server Server;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly StringWriter log = new StringWriter();
    HttpListener answering;

    readonly bool approve;

    /// <summary>approve false clears GameMain.isApprove right after Awake, as a test may.</summary>
    public TestGame(int growSeconds = 600, bool load = true, bool approve = true)
    {
        this.approve = approve;
        int port = FreePort();
        Server = new Server(port, growSeconds);
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Console.SetOut(log);
        if (load) Load();
    }

    /// <summary>Starts the game again: statics, engine and scene anew, the same server and PlayerPrefs.</summary>
    public void Load()
    {
        foreach (var f in typeof(GameMain).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            if (f.IsLiteral || f.FieldType.IsArray || f.DeclaringType.Name.Contains("<")) continue;
            if (f.FieldType.Assembly == typeof(GameMain).Assembly && !f.FieldType.IsValueType && !f.IsInitOnly) f.SetValue(null, null);
            else if (f.GetValue(null) is IDictionary d) d.Clear();
            else if (f.GetValue(null) is IList l) l.Clear();
        }
        EngineHost.Reset();
        EngineHost.AwaitRequests = true;
        SceneBuilder.Build();
        EngineHost.LoadScene();
        Main.isApprove = approve;
        Run(1);
    }

    public GameMain Main { get { return GameMain.GetInstance(); } }
    public GameData.GameConfig Config { get { return Main.GetGameData().gameConfig; } }
    public string Log { get { return log.ToString(); } }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) EngineHost.Step(0.05f);
    }

    public GameObject Find(string path) { return GameObject.Find("MainCanvas/" + path); }
    public string Text(string path) { return Find(path).GetComponent<Text>().text; }
    public bool Active(string path) { return Find(path) != null; }

    /// <summary>Presses the active, interactable button at path, as the example's click does, then runs 0.2 s.</summary>
    public void Click(string path)
    {
        Button b = Find(path)?.GetComponent<Button>();
        Assert.True(b != null && b.isActiveAndEnabled && b.interactable, "no clickable button at " + path);
        b.OnPointerClick(null);
        Run(0.2f);
    }

    /// <summary>Runs the novice guide through, as a new player does.</summary>
    public void FinishGuide()
    {
        Click("GameMenu/accelerateLayEgg/accelerateVideoGuideBtn");
        Run(1.2f);
        Click("GameMenu/eggArray/egg1");
        Click("EggCollectUI/goldEggPanel/goldMultipleGetBtn");
        Click("ReceiveCompleteUI/dlg/sureBtn");
        Run(3);
    }

    /// <summary>The slot of the first egg of this type in the current state, or -1.</summary>
    public int Slot(Enum.GrowState type)
    {
        var egg = Config.eggs.FirstOrDefault(e => e.egg_type == (int)type);
        return egg == null ? -1 : egg.pos;
    }

    /// <summary>Points the game at a local listener that answers every request with this status and body.</summary>
    public void Answer(int status, string body)
    {
        int port = FreePort();
        answering = new HttpListener();
        answering.Prefixes.Add("http://127.0.0.1:" + port + "/");
        answering.Start();
        new Thread(() =>
        {
            while (answering.IsListening)
            {
                try
                {
                    var c = answering.GetContext();
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    c.Response.StatusCode = status;
                    c.Response.OutputStream.Write(data, 0, data.Length);
                    c.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
    }

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Dispose()
    {
        Server.Stop();
        answering?.Stop();
        File.Delete(prefs);
        Assert.Empty(EngineHost.Errors);
    }
}
