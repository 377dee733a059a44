using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the scenes as the example builds them, against the API stand-in on a free loopback port.</summary>
public abstract class GameTest
{
    static readonly string server = StartServer();

    static string StartServer()
    {
        var questions = Path.Combine(AppContext.BaseDirectory, "questions.json");
        var url = QuizServer.Start(new[] { "--urls", "http://127.0.0.1:0", "--questions", questions }).Urls.First();
        Environment.SetEnvironmentVariable("WEB_HOST", url);
        return url;
    }

    protected GameTest()
    {
        Assert.NotNull(server);
        // timeScale is a static field that outlives each test, so it is reset here.
        Time.timeScale = 1;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    protected static void Until(Func<bool> done)
    {
        // Runs one frame at a time, stopping early once done is true, for at most 300 frames; the
        // final assert makes a condition that is never met fail the test instead of letting it
        // hang.
        for (int i = 0; i < 300 && !done(); i++) Run("frames 1");
        Assert.True(done());
    }
}
