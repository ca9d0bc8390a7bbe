using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Serves the HTTP Date header that DateTimeNet reads, for the day a test sets, keeping each connection open for the next request.</summary>
static class DateServer
{
    public static DateTime Now;
    public static int Connections;
    static readonly TcpListener listener = Listen();

    public static string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";

    static TcpListener Listen()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = server.AcceptTcpClient();
                Interlocked.Increment(ref Connections);
                new Thread(() =>
                {
                    using (client)
                        try
                        {
                            var reader = new StreamReader(client.GetStream());
                            var writer = new StreamWriter(client.GetStream());
                            while (reader.ReadLine() is string line)
                            {
                                while (!string.IsNullOrEmpty(line))
                                    line = reader.ReadLine();
                                writer.Write("HTTP/1.1 200 OK\r\nDate: " + Now.ToString("R") + "\r\nContent-Length: 2\r\n\r\nok");
                                writer.Flush();
                            }
                        }
                        catch (IOException)
                        {
                            // The client dropped the connection.
                        }
                }) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return server;
    }
}

/// <summary>One start of the example's scene, driven as a player drives it.</summary>
class Game
{
    public readonly LevelController Level;
    public readonly BallController Ball;
    public readonly UIManager Ui;
    public readonly GoogleMobileAdsScript Ads;
    public readonly GooglePlayGamesScript Services;

    static Game()
    {
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "hopping-ball-tests-" + Environment.ProcessId + ".json");
        Environment.SetEnvironmentVariable("DATE_SERVER_URL", DateServer.Url);
    }

    /// <summary>A new player, or with keepProgress the one whose progress the last start saved on quitting.</summary>
    public Game(bool keepProgress = false, DateTime? today = null, Action<LevelController> inspector = null)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        if (!keepProgress)
            PlayerPrefs.DeleteAll();
        DateServer.Now = today ?? new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);
        GameObject root = Scene.Build();
        Level = root.transform.GetChild(1).GetComponent<LevelController>();
        inspector?.Invoke(Level);
        Engine.Run(root);
        Ball = Level.playerPrefab.GetComponent<BallController>();
        Ui = GameObject.Find("UI Manager").GetComponent<UIManager>();
        Ads = Level.GetComponent<GoogleMobileAdsScript>();
        Services = Level.GetComponent<GooglePlayGamesScript>();
        Engine.Wait(1);
    }

    public static bool Offline
    {
        set => Application.internetReachability = value ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public void Click(string name, float wait = 1)
    {
        Assert.True(Engine.Click(name), "no active " + name);
        Engine.Wait(wait);
    }

    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    public PlatController Ahead => Level.plats[0].GetComponent<PlatController>();

    /// <summary>Clicks Start; the ball takes off from the start platform.</summary>
    public void Start()
    {
        Click("Start", 0);
        Engine.Frame();
    }

    /// <summary>Gives the player stage k, opens its pop-up from the stage menu, clicks Yes, then Start.</summary>
    public void StartStage(int k)
    {
        Level.levelStages[k - 1].isLock = false;
        Level.levelStages[k - 1].isBuy = true;
        Click("Stages");
        Click("Stage " + k);
        Click("Yes");
        Start();
    }

    /// <summary>Steers the ball in flight to land offset units from the centre of the platform ahead.</summary>
    public void Hop(float offset)
    {
        Transform target = Level.plats[0];
        Transform ball = Ball.transform;
        Engine.Frame();
        float mirror = Level.camType == CameraType.Invert ? -1 : 1;
        Engine.Drag(mirror * (target.position.x + offset - ball.position.x) * 100);
        for (int i = 0; i < 300 && ball.position.z != target.position.z; i++)
            Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Where the goal wants the ball: on a wanted diamond or perfect, else clear of the platform's event.</summary>
    public float Aim()
    {
        PlatController plat = Ahead;
        if (plat.eventType == EventPlatType.Diamond && Level.winCond == WinCondition.DontMissAnyDiamonds)
            return plat.eventPosCoord;
        if (plat.eventType == EventPlatType.Empty || plat.eventType == EventPlatType.Color
            || plat.eventType == EventPlatType.ScoreBonus && Level.winCond == WinCondition.DontMissAnyPointBonus)
            return 0;
        return plat.eventPosCoord == 0 ? 1.2f * plat.sizePercent : -plat.eventPosCoord;
    }

    /// <summary>Hops by the goal's rules until the run is won, lost or the hops run out.</summary>
    public void Play(int hops = 100)
    {
        for (int i = 0; i < hops && !Ball.winGame && !Ball.loseGame; i++)
            Hop(Aim());
    }

    /// <summary>Sends OnApplicationQuit to the scene and writes PlayerPrefs, as at the end of the example's input.</summary>
    public void Quit() => Engine.Quit();
}
