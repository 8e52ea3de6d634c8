/*
 * Builds a menu with a MenuController, its MenuManager and three menus, plus a RateUs window set
 * as the manager's current menu. The tests then call the window's actions and check which menus
 * end up shown. Variables.settingsWorlds and settingsLevels record where the window was opened
 * from. Remind-me-later and exit must go back to the worlds' settings, or to the main menu when
 * opened from the levels.
 */
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RateUsTests
{
    /// <summary>
    /// The menu scene with the rate-us window shown, opened from the worlds' or the levels' settings.
    /// </summary>
    static RateUs Window(bool fromWorlds)
    {
        Play.Open("Menu");
        // Exactly one of these two flags is true, and that choice decides where the window returns
        // to.
        Variables.settingsWorlds = fromWorlds;
        Variables.settingsLevels = !fromWorlds;

        MenuController controller = Play.Add<MenuController>("MenuController");
        controller.menuManager = controller.gameObject.AddComponent<MenuManager>();
        controller.menus.mainMenu = Play.Object("MainMenu");
        controller.menus.world = Play.Object("World");
        controller.menus.settingsSub = Play.Object("SettingsSub");

        RateUs rateUs = Play.Add<RateUs>("RateUs");
        rateUs.gameControllerMenu = controller;
        rateUs.menuManagerScript = controller.menuManager;
        rateUs.thankYouAnimation = Play.Add<Animator>("ThankYou", rateUs.gameObject);
        Play.Add<Button>("Rate", rateUs.gameObject);
        Play.Add<Button>("Later", rateUs.gameObject);
        // The window is the current menu, so leaving it switches away from this object.
        controller.menuManager.currentMenu = rateUs.gameObject;

        controller.gameObject.SetActive(true);
        rateUs.gameObject.SetActive(true);
        Engine.Step(0.1f);
        return rateUs;
    }

    static bool[] Interactable(RateUs rateUs)
    {
        // Inactive buttons are included because Play.Add creates them inactive. Index 0 is Rate
        // and index 1 is Later, in the order they were added.
        Button[] buttons = rateUs.gameObject.GetComponentsInChildren<Button>(true);
        return new[] { buttons[0].interactable, buttons[1].interactable };
    }

    [Fact]
    public void RateOpensTheStoreLocksTheWindowAndReturnsAfterTheThankYou()
    {
        RateUs rateUs = Window(true);
        // Rating resets this flag to 0, and the next assertion checks that.
        GeneralSettings.isGameRated = 1;

        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, Play.Output(rateUs.RateUsButton));
        Assert.Equal(0, GeneralSettings.isGameRated);
        // Both buttons are locked until the thank-you has played.
        Assert.Equal(new[] { false, false }, Interactable(rateUs));

        // At 0.8 s the window is still shown. By 1.2 s it has closed and unlocked its buttons, so
        // the return falls between those two times.
        Play.Seconds(0.8f);
        Assert.True(rateUs.gameObject.activeSelf);
        Play.Seconds(0.4f);
        Assert.Equal(new[] { true, true }, Interactable(rateUs));
        Assert.False(rateUs.gameObject.activeSelf);
        Assert.True(rateUs.gameControllerMenu.menus.world.activeSelf);
        Assert.True(rateUs.gameControllerMenu.menus.settingsSub.activeSelf);
    }

    [Fact]
    public void RemindMeLaterAndExitReturnToTheSettingsItWasOpenedFrom()
    {
        RateUs rateUs = Window(true);
        rateUs.RemindMeLater();
        Assert.True(rateUs.gameControllerMenu.menus.world.activeSelf);
        Assert.True(rateUs.gameControllerMenu.menus.settingsSub.activeSelf);

        // Each case uses a new window, because the previous action has already changed which menus
        // are active.
        rateUs = Window(true);
        rateUs.ClickOnExitRateUs();
        Assert.True(rateUs.gameControllerMenu.menus.settingsSub.activeSelf);
        Assert.Equal(new[] { true, true }, Interactable(rateUs));

        rateUs = Window(false);
        rateUs.RemindMeLater();
        Assert.True(rateUs.gameControllerMenu.menus.mainMenu.activeSelf);
        Assert.False(rateUs.gameControllerMenu.menus.world.activeSelf);
        Assert.False(rateUs.gameObject.activeSelf);
    }
}
