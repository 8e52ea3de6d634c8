/*
 * Runs the loading scene down each of its paths: a local level, the tutorial, a level fetched as a
 * gzip file from a temporary folder and then left for the menu, ad loading, and two failures. Most
 * tests call Load and then step frames with Play.Until until the active scene changes. They then
 * check texts, active objects, the cache folder and the loaded asset bundles. The settings are
 * static, so each test sets every value it relies on before the scene is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingControllerTests
{
    /// <summary>
    /// A new empty folder for each Load call. The download test writes its level file here, so this
    /// folder is where levels are fetched from.
    /// </summary>
    string levelServer;

    /// <summary>
    /// A level past 9, as the game has played levels before: no ads are loaded.
    /// </summary>
    LoadingController Load(int level)
    {
        Play.Open("Loading");
        // The tutorial test overrides this with 0 right after Load returns, before any frame is
        // stepped.
        GeneralSettings.isTutorial = 1;
        GeneralSettings.currentLevel = level;
        // Together with gamesInSession 1, this is not the first game of the first start, so the ad
        // test's condition for loading a native ad does not hold.
        GeneralSettings.numberOfAppStarts = 2;
        GeneralSettings.gamesInSession = 1;
        // The download test sets this to true and builds again to go back to the menu.
        Variables.isLoadingFromGame = false;
        Variables.testLocalLevelsStatic = false;

        // The folder starts empty, so any level not written into it fails to download, as the
        // failed-download test expects.
        levelServer = Directory.CreateTempSubdirectory().FullName;
        // The trailing slash lets a level file name be appended to the folder's file URI.
        LoadingScene.BuildKeptObjects(new Uri(levelServer).AbsoluteUri + "/");
        return LoadingScene.Build();
    }

    static string ActiveScene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static string[] CachedFiles()
    {
        return Directory.GetFiles(Application.temporaryCachePath, "*", SearchOption.AllDirectories);
    }

    [Fact]
    public void LocalLevelActivatesItsSceneAfterTheFade()
    {
        LoadingController loading = Load(4);

        Assert.Equal("Solve the puzzle to win stars", loading.regularText2.text);
        Play.Until(() => loading.loadingText.text == "Loading... 100%");
        Assert.True(loading.regularObjects.activeSelf);
        Assert.False(loading.timeAttackObjects.activeSelf);

        // Half a second at 100%, then the one second fade out.
        Play.Seconds(1.2f);
        // The wait is 0.5 s at 100% plus the 1 s fade, which is 1.5 s in total. After 12 frames
        // (1.2 s) the scene must not have changed yet.
        Assert.Equal("Loading", ActiveScene());
        Play.Until(() => ActiveScene() != "Loading");
        Assert.Equal("Level 3", ActiveScene());
    }

    [Fact]
    public void TutorialIsLoadedLocally()
    {
        LoadingController loading = Load(12);
        GeneralSettings.isTutorial = 0;

        Play.Until(() => ActiveScene() != "Loading");

        Assert.Equal("Tutorial", ActiveScene());
        // A level loaded locally writes nothing under the temporary cache folder.
        Assert.Empty(CachedFiles());
    }

    [Fact]
    public void DownloadedLevelIsCachedLoadedAndUnloadedBackInTheMenu()
    {
        LoadingController loading = Load(12);
        byte[] bundle = new byte[300000];
        // The bytes are seeded, so the bundle is the same on every run, and the decompressed cache
        // file is later compared with it byte for byte.
        new System.Random(1).NextBytes(bundle);
        using (GZipStream gzip = new GZipStream(File.Create(levelServer + "/Level 7.gz"), CompressionLevel.Fastest))
            gzip.Write(bundle, 0, bundle.Length);

        List<string> texts = new List<string>();
        // Records the loading text on every frame, so the progress strings that show only briefly
        // can be checked afterwards.
        Play.Until(() =>
        {
            texts.Add(loading.loadingText.text);
            return ActiveScene() != "Loading";
        });

        Assert.Equal("Level 7", ActiveScene());
        Assert.Contains(texts, text => text.StartsWith("Downloading... "));
        Assert.Contains("Loading... 70%", texts);
        Assert.Contains("Loading... 100%", texts);
        Assert.Equal(bundle, File.ReadAllBytes(Application.temporaryCachePath + "/ScenesDecompressed/Level 7"));
        // Exactly one bundle is loaded, and it belongs to the level. The return to the menu must
        // unload it.
        Assert.Single(AssetBundle.GetAllLoadedAssetBundles());

        // Back from the game: the loading screen goes to the menu and unloads the level's bundle.
        Variables.isLoadingFromGame = true;
        LoadingScene.Build();
        Play.Until(() => ActiveScene() != "Level 7");

        Assert.Equal("Menu", ActiveScene());
        // The loading scene clears this flag once it has used it.
        Assert.False(Variables.isLoadingFromGame);
        Assert.Empty(AssetBundle.GetAllLoadedAssetBundles());
    }

    [Fact]
    public void AdsAreLoadedAtTheFirstGameOfTheFirstStartOnly()
    {
        GeneralSettings.numberOfAppStarts = 1;
        GeneralSettings.gamesInSession = 0;
        Play.Open("Loading");
        // An empty level address is passed because no level is fetched here. Only the ad object is
        // inspected.
        LoadingScene.BuildKeptObjects("");
        LoadingScene.Build();
        Assert.NotNull(BannerAndInterstital.Instance.nativeAd);

        GeneralSettings.gamesInSession = 1;
        Play.Open("Loading");
        LoadingScene.BuildKeptObjects("");
        LoadingScene.Build();
        // One frame is stepped before the check, so the null holds after the scene has started and
        // not just at build time.
        Engine.Step(0.1f);
        Assert.Null(BannerAndInterstital.Instance.nativeAd);
    }

    [Fact]
    public void StalledDecompressionDeletesTheLevelShowsTheErrorAndLoadsTheMenu()
    {
        LoadingController loading = Load(13);
        Directory.CreateDirectory(Application.temporaryCachePath + "/ScenesCompressed");
        // A corrupt file is placed where a compressed level is cached, so decompression fails
        // instead of a download.
        File.WriteAllText(Application.temporaryCachePath + "/ScenesCompressed/Level 7.gz", "not a gzip file");

        // After seven seconds of frames the error must still be hidden. The next check waits for
        // it to appear later.
        Play.Seconds(7f);
        Assert.False(loading.errorWhileDownloadingTextObjects.activeSelf);
        Play.Until(() => loading.errorWhileDownloadingTextObjects.activeSelf);
        Assert.False(loading.timeAttackObjects.activeSelf);
        // The failure deletes the corrupt file and leaves the cache empty.
        Assert.Empty(CachedFiles());

        Play.Until(() => ActiveScene() != "Loading");
        Assert.Equal("Menu", ActiveScene());
    }

    [Fact]
    public void FailedDownloadShowsTurnOnNetAndLoadsTheMenu()
    {
        // No file for this level exists in the server folder, so the download fails.
        LoadingController loading = Load(14);

        Play.Until(() => loading.turnOnNetTextObjects.activeSelf);
        Assert.Equal("No internet connection", loading.turnOnNetText1.text);
        Assert.Empty(CachedFiles());

        Play.Until(() => ActiveScene() != "Loading");
        Assert.Equal("Menu", ActiveScene());
    }
}
