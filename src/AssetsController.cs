using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using UnityEngine;

/// <summary>
/// Persistent; fetches the scene bundles of the levels past 9 from serverUrl, keeps them gzipped in
/// temporaryCachePath/ScenesCompressed and unpacked in ScenesDecompressed, and loads them. Every
/// file name holds "Level N" so LoadingController.DeleteLevel finds it.
/// </summary>
public class AssetsController : MonoBehaviour
{
    //folder of the level server, ending in a slash
    public string serverUrl;

    public bool checkingDone = true;

    // 0 to 1, 0 to 100 and 0 to 1; each is complete at once when its stage has nothing to do.
    public float downloadingProgress;
    public float decompressionProgress;
    public float loadingProgress;

    AssetBundle sceneAssetBundle;

    const int decompressionChunkSize = 64 * 1024;
    static readonly string compressedExtension = ".gz";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool GetCheckingDone()
    {
        return checkingDone;
    }

    /// <summary>
    /// Downloads the bundle unless it is cached, decompresses it unless that is done already, then
    /// loads it when loadAfterCheck is set. Scenes are the only files fetched.
    /// </summary>
    public IEnumerator CheckAsset(bool loadAfterCheck, Enums.TypeOfFilesForDownload typeOfFile, int sceneNumber)
    {
        checkingDone = false;
        downloadingProgress = decompressionProgress = loadingProgress = 0f;

        string fileName = "Level " + sceneNumber;
        string compressedPath = Application.temporaryCachePath + "/ScenesCompressed/" + fileName + compressedExtension;
        string decompressedPath = Application.temporaryCachePath + "/ScenesDecompressed/" + fileName;

        if (!File.Exists(decompressedPath) && !File.Exists(compressedPath))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(compressedPath));

            bool downloadDone = false;
            float received = 0f;
            System.Exception downloadError = null;

            using (WebClient webClient = new WebClient())
            {
                // The events come on other threads; the progress is copied over once a frame here.
                webClient.DownloadProgressChanged += (sender, e) => received = (float)e.BytesReceived / e.TotalBytesToReceive;
                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    downloadError = e.Error;
                    downloadDone = true;
                };
                webClient.DownloadFileAsync(new System.Uri(serverUrl + fileName + compressedExtension), compressedPath);

                while (!downloadDone)
                {
                    downloadingProgress = received;
                    yield return null;
                }
            }

            if (downloadError != null)
            {
                // The failed download leaves an empty file, which would pass for a cached level.
                File.Delete(compressedPath);
                checkingDone = true;

                LoadingController loadingController = Object.FindObjectOfType<LoadingController>();
                loadingController.TurnOnNetText();
                loadingController.LoadBackToMenu();
                yield break;
            }
        }

        downloadingProgress = 1f;

        if (!File.Exists(decompressedPath))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(decompressedPath));

            using (FileStream compressed = File.OpenRead(compressedPath))
            using (GZipStream gzip = new GZipStream(compressed, CompressionMode.Decompress))
            using (FileStream decompressed = File.Create(decompressedPath))
            {
                byte[] buffer = new byte[decompressionChunkSize];
                int read;

                // A corrupt file throws here, which ends this coroutine with the progress standing.
                while ((read = gzip.Read(buffer, 0, buffer.Length)) > 0)
                {
                    decompressed.Write(buffer, 0, read);
                    // Kept under 100 until the last chunk is written.
                    decompressionProgress = System.Math.Min(99f, 100f * compressed.Position / compressed.Length);
                    yield return null;
                }
            }
        }

        decompressionProgress = 100f;

        if (loadAfterCheck)
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(decompressedPath);

            while (!request.isDone)
            {
                loadingProgress = request.progress;
                yield return null;
            }

            sceneAssetBundle = request.assetBundle;

            if (sceneAssetBundle != null)
                loadingProgress = 1f;
        }

        checkingDone = true;
    }

    public void UnloadSceneAssetBundle()
    {
        if (sceneAssetBundle != null)
        {
            sceneAssetBundle.Unload(true);
            sceneAssetBundle = null;
        }
    }
}
