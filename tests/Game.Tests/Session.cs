using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game, as the host does it: the title scene loaded, input typed line by line,
/// PlayerPrefs in a file of its own and the printed screen captured. With service, the bGames
/// stand-in runs beside it.
/// </summary>
public sealed class Session : IDisposable
{
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "players.json");
    private readonly StringWriter screen = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private BGamesServer server;

    static Session() => Project.Setup();

    public Session(bool service = false, string prefs = null)
    {
        Prefs = prefs ?? Path.GetTempFileName();
        if (prefs == null) File.Delete(Prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
        if (service) StartService();
        Console.SetOut(screen);
        Engine.Reset();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    public string Prefs { get; }

    /// <summary>What the screen printed so far.</summary>
    public string Screen => screen.ToString();

    public void StartService()
    {
        server = new BGamesServer(Data);
        server.Start();
    }

    public void StopService()
    {
        server?.Stop();
        server = null;
    }

    public void Type(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
    public void Until(Func<bool> condition, float seconds = 3f)
    {
        for (float waited = 0f; !condition() && waited < seconds; waited += 1f / 60f) Engine.Run(1f / 60f);
    }

    /// <summary>Runs frames until the screen shows the text.</summary>
    public void UntilShown(string text, float seconds = 3f) => Until(() => Screen.Contains(text), seconds);

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Moves the pointer onto a point of the world, through the main camera.</summary>
    public void Aim(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 center = camera.transform.position;
        float halfHeight = camera.orthographicSize, halfWidth = halfHeight * 1280f / 720f;
        float x = ((world.x - center.x) / halfWidth + 1f) / 2f * 1280f;
        float y = ((world.y - center.y) / halfHeight + 1f) / 2f * 720f;
        Type(FormattableString.Invariant($"mouse {x} {y}"));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        StopService();
        Engine.Reset();
        File.Delete(Prefs);
    }
}
