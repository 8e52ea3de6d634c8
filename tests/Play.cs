using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene holds them and plays frames of the stand-in.
/// </summary>
static class Play
{
    /// <summary>
    /// An empty scene, with data folders of its own.
    /// </summary>
    public static void Open(string sceneName)
    {
        Engine.OpenScene(sceneName);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.temporaryCachePath = Directory.CreateTempSubdirectory().FullName;
    }

    /// <summary>
    /// An inactive object, so that the test sets its fields before Awake, as the editor does.
    /// </summary>
    public static GameObject Object(string name, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);

        if (parent != null)
            gameObject.transform.SetParent(parent.transform);

        return gameObject;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Object(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Frames of a tenth of a second, counted so that rounding never adds or drops one.
    /// </summary>
    public static void Seconds(float seconds)
    {
        for (int frame = 0; frame < System.Math.Round(seconds * 10f); frame++)
            Engine.Step(0.1f);
    }

    /// <summary>
    /// Steps frames until done, a little real time each, as downloads run on other threads.
    /// </summary>
    public static void Until(Func<bool> done)
    {
        Stopwatch realTime = Stopwatch.StartNew();

        while (!done())
        {
            Assert.True(realTime.Elapsed.TotalSeconds < 30, "not done after 30 s");
            Engine.Step(0.1f);
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// What the action writes to standard output, where OpenURL writes.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter standardOutput = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);

        try
        {
            action();
        }
        finally
        {
            Console.SetOut(standardOutput);
        }

        return output.ToString().Trim();
    }
}
