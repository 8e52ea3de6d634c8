/// <summary>
/// Flags that scenes leave for each other.
/// </summary>
public static class Variables
{
    //set when the game scene boots the loading screen to return to the menu
    public static bool isLoadingFromGame;
    //loads every level from the build instead of downloading the ones past 9
    public static bool testLocalLevelsStatic;

    //where the settings panel that opened the rate-us window was
    public static bool settingsWorlds;
    public static bool settingsLevels;

    public static string menuSceneString = "Menu";
}
