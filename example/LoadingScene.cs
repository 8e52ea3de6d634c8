/*
 * Creates the Loading scene's objects in code. Program calls BuildKeptObjects first, which gives
 * the ad object its placement id and the asset controller its server folder. It then calls Build,
 * which makes an inactive canvas holding a LoadingController, hangs each UI object the controller
 * uses under the canvas, stores them in its fields and only then activates the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Loading scene as the editor holds it, and the kept objects that it looks up.
/// </summary>
public static class LoadingScene
{
    /// <summary>
    /// The ad manager and the asset controller, which the game keeps across scenes.
    /// </summary>
    public static void BuildKeptObjects(string serverUrl)
    {
        new GameObject("BannerAndInterstital").AddComponent<BannerAndInterstital>().nativeAdPlacementId = "NATIVE_AD_PLACEMENT";

        GameObject assetsController = new GameObject("AssetsController");
        assetsController.tag = "AssetsController";
        assetsController.AddComponent<AssetsController>().serverUrl = serverUrl;
    }

    /// <summary>
    /// Fields are set while the canvas is inactive, so LoadingController wakes with all of them.
    /// </summary>
    public static LoadingController Build()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        LoadingController loading = canvas.AddComponent<LoadingController>();

        loading.fadeAnim = Child("FadeImage", Child("Fade", canvas, true), true).AddComponent<Animator>();
        loading.loadingFill = Child("LoadingFill", canvas, true).AddComponent<Image>();
        // Image starts full, so the bar is emptied before it is shown.
        loading.loadingFill.fillAmount = 0f;
        loading.loadingText = Text("LoadingText", canvas);
        loading.fillArea = Child("FillArea", canvas, true);

        // The four message groups start inactive; their texts are active themselves but stay
        // hidden until their group is switched on.
        loading.regularObjects = Child("Regular", canvas, false);
        loading.regularText1 = Text("RegularText1", loading.regularObjects);
        loading.regularText2 = Text("RegularText2", loading.regularObjects);

        loading.timeAttackObjects = Child("TimeAttack", canvas, false);
        loading.timeAttackText1 = Text("TimeAttackText1", loading.timeAttackObjects);
        loading.timeAttackText2 = Text("TimeAttackText2", loading.timeAttackObjects);

        loading.turnOnNetTextObjects = Child("TurnOnNet", canvas, false);
        loading.turnOnNetText1 = Text("TurnOnNetText1", loading.turnOnNetTextObjects);
        loading.turnOnNetText2 = Text("TurnOnNetText2", loading.turnOnNetTextObjects);

        loading.errorWhileDownloadingTextObjects = Child("Error", canvas, false);
        loading.errorText1 = Text("ErrorText1", loading.errorWhileDownloadingTextObjects);
        loading.errorText2 = Text("ErrorText2", loading.errorWhileDownloadingTextObjects);

        canvas.SetActive(true);
        return loading;
    }

    /// <summary>
    /// An object made active under an inactive parent stays inactive in the hierarchy until the
    /// parent is activated, as every child of the canvas is here.
    /// </summary>
    static GameObject Child(string name, GameObject parent, bool active)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Text objects are always created active, so each one shows whenever its group does.
    /// </summary>
    static TextExtender Text(string name, GameObject parent)
    {
        return Child(name, parent, true).AddComponent<TextExtender>();
    }
}
