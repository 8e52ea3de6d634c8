using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Loading scene on the stand-in engine, in real time: dotnet run --project example --
/// [level]. Prints each new loading text and, last, the scene that became active.
/// </summary>
class Program
{
    const float frameTime = 0.02f;

    static void Main(string[] args)
    {
        // A new device, so a level past 9 is downloaded.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("persistent").FullName;
        Application.temporaryCachePath = Directory.CreateTempSubdirectory("cache").FullName;

        // As the menu leaves them; no level is the tutorial, as on a first start.
        if (args.Length > 0)
        {
            GeneralSettings.isTutorial = 1;
            GeneralSettings.currentLevel = int.Parse(args[0]);
        }

        Engine.OpenScene("Loading");
        LoadingScene.BuildKeptObjects(new Uri(Path.Combine(AppContext.BaseDirectory, "levels")).AbsoluteUri + "/");
        LoadingController loading = LoadingScene.Build();

        string shownText = null;

        while (SceneManager.GetActiveScene().name == "Loading")
        {
            Engine.Step(frameTime);
            Thread.Sleep((int)(frameTime * 1000));

            if (loading.loadingText.text != shownText)
            {
                shownText = loading.loadingText.text;
                Console.WriteLine(shownText);
            }
        }

        Console.WriteLine(SceneManager.GetActiveScene().name);
    }
}
