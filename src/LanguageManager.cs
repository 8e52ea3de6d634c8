/*
 * Loads the interface strings of the saved language into static fields. The static constructor
 * calls RefreshJSON before any field is first read. RefreshJSON loads the language's text asset,
 * parses it into the xml list of Words and copies entries 0 to 35 by position, so the order of the
 * file alone decides which string lands in which field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strings of the current language, read from Resources/Languages/&lt;language&gt;.json in the order
/// of the fields below.
/// </summary>
public static class LanguageManager
{
    public static string loading;
    public static string downloading;
    public static string regularText1;
    public static string regularText2;
    public static string timeAttackText1;
    public static string turnOnNetText1;
    public static string turnOnNetText2;
    public static string errorText1;
    public static string errorText2;
    public static string pauseBtn;
    public static string hintBtn;
    public static string videoTitle;
    public static string quitYes;
    public static string quitNo;
    public static string pauseMenuTitle;
    public static string resumeBtn;
    public static string quitBtn;
    public static string continueBtn;
    public static string ready;
    public static string go;
    public static string highScore;
    public static string pointsWon;
    public static string coinsReward;
    public static string pointsToNextStar;
    public static string pts;
    public static string tapToContinueText;
    public static string skipText;
    public static string CrossPromoGameOne;
    public static string CrossPromoGameTwo;
    public static string CrossPromoGameThree;
    public static string CrossPromoGameFour;
    public static string playNow;
    public static string VideoNotAvailable;
    public static string inAppMostPopular;
    public static string inAppRemoveAds;
    public static string inAppCoins;

    // The strings are loaded once before their first use, as the loading screen never refreshes them.
    static LanguageManager()
    {
        // An exception here, such as one from a missing language file, makes every later use of
        // the class throw TypeInitializationException.
        RefreshJSON();
    }

    /// <summary>
    /// Reads the language saved under "language", English when none is.
    /// </summary>
    public static void RefreshJSON()
    {
        string language = PlayerPrefs.GetString("language", "English");
        // A saved value of French reads Languages/French; if that asset is missing, Load gives
        // null and reading text throws NullReferenceException.
        List<string> xml = JsonUtility.FromJson<Words>(Resources.Load<TextAsset>("Languages/" + language).text).xml;

        // Inserting or removing an entry in the file shifts every field after it, so the file and
        // this list must change together.
        loading = xml[0];
        downloading = xml[1];
        regularText1 = xml[2];
        regularText2 = xml[3];
        timeAttackText1 = xml[4];
        turnOnNetText1 = xml[5];
        turnOnNetText2 = xml[6];
        errorText1 = xml[7];
        errorText2 = xml[8];
        pauseBtn = xml[9];
        hintBtn = xml[10];
        videoTitle = xml[11];
        quitYes = xml[12];
        quitNo = xml[13];
        pauseMenuTitle = xml[14];
        resumeBtn = xml[15];
        quitBtn = xml[16];
        continueBtn = xml[17];
        ready = xml[18];
        go = xml[19];
        highScore = xml[20];
        pointsWon = xml[21];
        coinsReward = xml[22];
        pointsToNextStar = xml[23];
        pts = xml[24];
        tapToContinueText = xml[25];
        skipText = xml[26];
        CrossPromoGameOne = xml[27];
        CrossPromoGameTwo = xml[28];
        CrossPromoGameThree = xml[29];
        CrossPromoGameFour = xml[30];
        playNow = xml[31];
        VideoNotAvailable = xml[32];
        inAppMostPopular = xml[33];
        inAppRemoveAds = xml[34];
        // The list needs at least 36 entries; with fewer, the first missing index throws after the
        // earlier fields are already set, and any extra entries are ignored.
        inAppCoins = xml[35];
    }
}
