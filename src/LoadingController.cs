/*
 * Runs the loading screen between scenes: it fades in, shows localized panel texts, picks which
 * scene to load and drives a fill bar and percentage label until the new scene is let in behind a
 * fade-out. The Loading coroutine, started in Start, chooses among the tutorial scene, a bundled
 * level scene, a downloaded level handled through the AssetsController, or the menu when coming
 * back from a game. Every scene load is started with activation held off, so the bar can finish
 * and the fade play before the switch. For downloaded levels the bar follows the asset
 * controller's download, decompression and loading progress. A stall of more than about seven
 * seconds deletes that level's cached files and sends the player back to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour 
{
    public Animator fadeAnim;
    public Image loadingFill;
    public TextExtender loadingText;
    public GameObject fillArea;
    public GameObject regularObjects;
    public GameObject timeAttackObjects;
    public GameObject turnOnNetTextObjects;
    public GameObject errorWhileDownloadingTextObjects;

    public TextExtender regularText1;
    public TextExtender regularText2;

    public TextExtender timeAttackText1;
    public TextExtender timeAttackText2;

    public TextExtender turnOnNetText1;
    public TextExtender turnOnNetText2;

    public TextExtender errorText1;
    public TextExtender errorText2;

    /// <summary>
    /// Animator trigger names, filled in Awake and used for the fade at the start and before each
    /// scene switch.
    /// </summary>
    string fadeIn;
    string fadeOut;

    /// <summary>
    /// The pending scene load; Loading and LoadBackToMenuCoroutine each replace it, and its
    /// allowSceneActivation is set true only after the fade-out wait.
    /// </summary>
    AsyncOperation asyncOperation;

    bool isDownloadedLevel;

    /// <summary>
    /// Scene number derived from the level, kept so the download path can load "Level N" later and
    /// DeleteLevel can target that level's files.
    /// </summary>
    int numberOfSceneToLoad;

    static readonly string assetsControllerString = "AssetsController";

    /// <summary>
    /// Stall-detection state shared by both progress loops of a downloaded level; errorShown limits
    /// the error and the return to the menu to a single run.
    /// </summary>
    float errorTimer;
    float previousProgress;
    bool errorShown;

    AssetsController assetController;

    void Awake()
    {
        // Loads ads only when no game has been played this session and this is the first app
        // start.
        if (GeneralSettings.gamesInSession == 0 && GeneralSettings.numberOfAppStarts == 1) BannerAndInterstital.Instance.LoadAds();

        assetController = GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>();

        fadeIn = "FadeIn";
        fadeOut = "FadeOut";

        // The fade's parent may be inactive in the scene, so it is activated before the trigger is
        // set on its animator.
        if (!fadeAnim.transform.parent.gameObject.activeInHierarchy) 
            fadeAnim.transform.parent.gameObject.SetActive(true);

    	fadeAnim.SetTrigger (fadeIn);

        loadingText.Set(LanguageManager.loading + "... ");

        regularText1.Set(LanguageManager.regularText1);
        regularText2.Set(LanguageManager.regularText2);

        timeAttackText1.Set(LanguageManager.timeAttackText1);
        timeAttackText2.Set(LanguageManager.regularText2);

        turnOnNetText1.Set(LanguageManager.turnOnNetText1);
        turnOnNetText2.Set(LanguageManager.turnOnNetText2);

        errorText1.Set(LanguageManager.errorText1);
        errorText2.Set(LanguageManager.errorText2);
    }

    void Start ()
    {
        StartCoroutine(Loading());

        System.GC.Collect();
	}

    /// <summary>
    /// Loading assigns asyncOperation in every branch after its first one-second wait, so an
    /// operation passed in before then is replaced. One passed in later is the one the final
    /// activation uses, and when it is non-null the level load at the end is skipped.
    /// </summary>
    public void SetAsyncOperation(AsyncOperation operation)
    {
        asyncOperation = operation;
    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(1f);

        if (!Variables.isLoadingFromGame)
        {
            //tutorial is always local
            if (GeneralSettings.isTutorial == 0)
            {
                isDownloadedLevel = false;
                asyncOperation = SceneManager.LoadSceneAsync("Tutorial");
            }
            else
            {
                    //levels up to 9 (or all levels when testing) are loaded locally
                    if ((GeneralSettings.currentLevel <= 9) || (Variables.testLocalLevelsStatic))
                    {
                        isDownloadedLevel = false;

                        // Even levels show the regular panel and odd levels the time-attack one,
                        // and two consecutive levels share a scene: level 7 shows time attack and
                        // loads "Level 4", while level 8 shows regular and loads "Level 5".
                        if (GeneralSettings.currentLevel % 2 == 0)
                        {
                            regularObjects.SetActive(true);
                        }
                        else
                        {
                            timeAttackObjects.SetActive(true);
                        }
	                    
                        numberOfSceneToLoad = GeneralSettings.currentLevel / 2 + 1;

                        asyncOperation = SceneManager.LoadSceneAsync("Level " + (GeneralSettings.currentLevel / 2 + 1));
                    }
                    else
                    {
                        isDownloadedLevel = true;

                            if (GeneralSettings.currentLevel % 2 == 0)
                            {
                                regularObjects.SetActive(true);
                            }
                            else
                            {
                                timeAttackObjects.SetActive(true);
                            }

                        numberOfSceneToLoad = GeneralSettings.currentLevel / 2 + 1;

                        // Waits frame by frame until the asset controller reports its check done,
                        // then starts its scene check for this level; the scene load itself starts
                        // only after the progress loops below.
                        while(!GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().GetCheckingDone())
                        {
                            yield return null;
                        }

                        StartCoroutine(GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().CheckAsset(true, Enums.TypeOfFilesForDownload.SCENE, GeneralSettings.currentLevel / 2 + 1));

                        asyncOperation = null;
                    }
            }
        }
        //if game is booted from Game scene
        else
        {
            Variables.isLoadingFromGame = false;

            // Coming back from a game unloads the level scene's asset bundle before the menu load
            // starts.
            GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().UnloadSceneAssetBundle();

            asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);
        }

        // Holding activation keeps the loaded scene from replacing this one until the last step of
        // this coroutine.
        if (asyncOperation != null)
            asyncOperation.allowSceneActivation = false;

        if (isDownloadedLevel)
        {
            while (GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress != 1)
            {
                // The download fills only the first half of the bar: a progress of 0.6 gives a
                // fill of 0.3 and a label of 30%.
                loadingFill.fillAmount = (GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress) / 2;

                loadingText.Set(string.Format(LanguageManager.downloading + "... " + (GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress / 2 * 100).ToString("F0") + "%"));
                
                yield return null;
            }
        }

        // The fill is still empty when no download ran or the download had already finished, so
        // the first half is animated in 0.05 steps, one per frame, to just under half.
        if (loadingFill.fillAmount == 0)
        {
            for (float f = 0f; f < 0.5f; f += 0.05f)
            {
                loadingFill.fillAmount = f;

                loadingText.Set(string.Format(LanguageManager.loading + "... " + (f * 100).ToString("F0") + "%"));

                yield return null;
            }
        }

        if (isDownloadedLevel)
        {
            while (assetController.decompressionProgress < 100f)
            {
                // Decompression maps 0–100 onto a fill of 0.5–0.9: at 50 the fill is 0.5 + 0.5 ×
                // 0.4 = 0.7, shown as 70%.
                loadingFill.fillAmount = 0.5f + (assetController.decompressionProgress / 100f) * 0.4f;
                loadingText.Set(string.Format(LanguageManager.loading + "... " + (loadingFill.fillAmount * 100f).ToString("F0") + "%"));

                // If progress stays unchanged for more than 7 seconds, the cached level files are
                // deleted, an error is shown and the menu is loaded after 2 seconds; errorShown
                // makes this happen once.
                if(previousProgress == assetController.decompressionProgress)
                {
                    if(errorTimer <= 7f)
                        errorTimer += Time.deltaTime;
                    else
                    {
                        if(!errorShown)
                        {
                            errorShown = true;

                            DeleteLevel(numberOfSceneToLoad);

                            TurnOnErrorWhileDownloadingText();

                            assetController.checkingDone = true;

                            yield return new WaitForSeconds(2f);

                            LoadBackToMenu();
                        }
                    }
                }
                else
                {
                    errorTimer = 0f;
                    previousProgress = assetController.decompressionProgress;
                }

                yield return null;
            }

            // errorTimer and previousProgress are not reset between these two loops, so time
            // counted during decompression carries into this stage's stall check.
            while (assetController.loadingProgress != 1)
            {
                loadingFill.fillAmount = loadingFill.fillAmount + assetController.loadingProgress * (loadingFill.fillAmount / 0.9f);
                loadingText.Set(string.Format(LanguageManager.loading + "... " + (loadingFill.fillAmount * 100f).ToString("F0") + "%"));

                if(previousProgress == assetController.loadingProgress)
                {
                    if(errorTimer <= 7f)
                        errorTimer += Time.deltaTime;
                    else
                    {
                        if(!errorShown)
                        {
                            errorShown = true;

                            DeleteLevel(numberOfSceneToLoad);
                            
                            TurnOnErrorWhileDownloadingText();

                            assetController.checkingDone = true;

                            yield return new WaitForSeconds(2f);
                            
                            LoadBackToMenu();
                        }
                    }
                }
                else
                {
                    errorTimer = 0f;

                    previousProgress = assetController.loadingProgress;
                }

                yield return null;
            }

        }
        else
        {
            // Local levels and the menu animate the second stage from 0.5 to 0.9 in 0.05 steps,
            // one per frame.
            for (float f = 0.5f; f <= 0.9f; f += 0.05f)
            {
                loadingFill.fillAmount = f;

                loadingText.Set(string.Format(LanguageManager.loading + "... " + (f * 100f).ToString("F0") + "%"));

                yield return null;
            }
        }

        // Only the downloaded path reaches here with no operation, so its level scene load starts
        // now, after decompression, also with activation held.
        if (asyncOperation == null)
        {
            asyncOperation = SceneManager.LoadSceneAsync("Level " + numberOfSceneToLoad);
            asyncOperation.allowSceneActivation = false;
        }

        // Final stretch from 0.9 in 0.02 steps, about five frames, before the label is forced to
        // 100%.
        for (float f = 0.9f; f < 1f; f += 0.02f)
        {
            loadingFill.fillAmount = f;
            loadingText.Set(string.Format(LanguageManager.loading + "... " + (f * 100f).ToString("F0") + "%"));

            yield return null;
        }

        isDownloadedLevel = false;

        loadingText.Set(string.Format(LanguageManager.loading + "... 100%"));
        
        yield return new WaitForSeconds(0.5f);

        // Re-activates the fade parent, then waits one second for the fade-out before letting the
        // scene switch.
        fadeAnim.transform.parent.gameObject.SetActive(true);

        fadeAnim.SetTrigger(fadeOut);

        yield return new WaitForSeconds(1f);

        asyncOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Each message switch hides the other three panels, so only one message group is visible.
    /// </summary>
    public void TurnOnErrorWhileDownloadingText()
    {
        regularObjects.SetActive(false);
        timeAttackObjects.SetActive(false);
        turnOnNetTextObjects.SetActive(false);
        errorWhileDownloadingTextObjects.SetActive(true);
    }

    public void TurnOnNetText()
    {
        regularObjects.SetActive(false);
        timeAttackObjects.SetActive(false);
        errorWhileDownloadingTextObjects.SetActive(false);
        turnOnNetTextObjects.SetActive(true);
    }

    public void LoadBackToMenu()
    {
        StartCoroutine("LoadBackToMenuCoroutine");
    }

    IEnumerator LoadBackToMenuCoroutine()
    {
        // Replaces any pending load with the menu scene and repeats the fade-out and one-second
        // wait before activation.
        asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);

        if (asyncOperation != null)
            asyncOperation.allowSceneActivation = false;

        fadeAnim.transform.parent.gameObject.SetActive(true);
    	
        fadeAnim.SetTrigger(fadeOut);

    	yield return new WaitForSeconds(1f);

        asyncOperation.allowSceneActivation = true;
    }

    void OnDisable()
    {
        System.GC.Collect();
    }

    void DeleteLevel(int level)
    {
        // Cached files live in two folders under the temporary cache, and a missing folder is
        // skipped. In each folder, every file that HelperClass.ContainsExtension matches against
        // "Level " plus the number is deleted, for example "Level 4" for scene 4.
        if(System.IO.Directory.Exists(Application.temporaryCachePath + "/ScenesCompressed"))
        {
            string[] fileNames = System.IO.Directory.GetFiles(Application.temporaryCachePath + "/ScenesCompressed");
            for(int i = 0; i < fileNames.Length; i++)
            {
                if(HelperClass.ContainsExtension(fileNames[i], "Level " + level))
                    System.IO.File.Delete(fileNames[i]);
            }
        }

        if(System.IO.Directory.Exists(Application.temporaryCachePath + "/ScenesDecompressed"))
        {
            string[] fileNames = System.IO.Directory.GetFiles(Application.temporaryCachePath + "/ScenesDecompressed");
            for(int i = 0; i < fileNames.Length; i++)
            {
                if(HelperClass.ContainsExtension(fileNames[i], "Level " + level))
                    System.IO.File.Delete(fileNames[i]);
            }
        }
    }
}
