using UnityEngine;

/// <summary>
/// Settings the scripts read and write; coins and the number of app starts are kept in PlayerPrefs.
/// </summary>
public static class GeneralSettings
{
    // 0 is the tutorial
    public static int isTutorial;
    public static int currentLevel;
    public static int currentWorld;
    public static int gamesInSession;
    public static int numberOfAppStarts;
    // 0 is rated
    public static int isGameRated;
    public static int coins;

    public static bool rewardVideoShown;
    public static bool isRewardVideoClicked;
    public static bool interstitialShown;
    public static bool isInAppBought;

    public static string smallCoinsPackPrice;
    public static string mediumCoinsPackPrice;
    public static string largeCoinsPackPrice;

    //store package ids of the cross-promoted games; one of them is this game
    public static string gameOneNativeInfo = "com.example.leaves";
    public static string gameTwoNativeInfo = "com.example.blocks";
    public static string gameThreeNativeInfo = "com.example.tiles";
    public static string gameFourNativeInfo = "com.example.gems";
    public static string GameName = "Leaves";

    /// <summary>
    /// Runs once per app start, before the first setting is read.
    /// </summary>
    static GeneralSettings()
    {
        coins = PlayerPrefs.GetInt("coins");

        numberOfAppStarts = PlayerPrefs.GetInt("numberOfAppStarts") + 1;
        PlayerPrefs.SetInt("numberOfAppStarts", numberOfAppStarts);
        PlayerPrefs.Save();
    }
}
