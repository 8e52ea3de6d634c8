/*
 * Builds a shop under a Menus object that carries a MenuManager. The shop has price and label
 * texts, two Menu-scene buttons, and a MenuController whose video-for-coins menu and world 1 level
 * menu start inactive. Tests enable the shop to check its texts and hidden buttons. They call
 * InAppBackButtonAction to check where back leads: video-for-coins when nothing was bought, world
 * 1's level menu when bought in the Menu scene, and a game controller's game menu in a level
 * scene.
 */
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SetInAppPricesToButtonsTests
{
    /// <summary>
    /// The shop under the scene's menu manager, with two menus of the Menu scene, as yet hidden.
    /// </summary>
    static SetInAppPricesToButtons Shop(string sceneName)
    {
        Play.Open(sceneName);
        // The prices are preformatted strings that the shop copies unchanged into its button
        // texts.
        GeneralSettings.smallCoinsPackPrice = "0,99 €";
        GeneralSettings.mediumCoinsPackPrice = "4,99 €";
        GeneralSettings.largeCoinsPackPrice = "9,99 €";
        // This selects worlds[1], so the worlds array below needs at least two entries.
        GeneralSettings.currentWorld = 1;

        GameObject menus = new GameObject("Menus");
        menus.AddComponent<MenuManager>();
        SetInAppPricesToButtons shop = Play.Add<SetInAppPricesToButtons>("Shop", menus);
        shop.inAppButton1Text = Play.Add<Text>("Price1", shop.gameObject);
        shop.inAppButton2Text = Play.Add<Text>("Price2", shop.gameObject);
        shop.inAppButton3Text = Play.Add<Text>("Price3", shop.gameObject);
        shop.mostPopular = Play.Add<TextExtender>("MostPopular", shop.gameObject);
        shop.removeAds1 = Play.Add<TextExtender>("RemoveAds1", shop.gameObject);
        shop.removeAds2 = Play.Add<TextExtender>("RemoveAds2", shop.gameObject);
        shop.coins1 = Play.Add<TextExtender>("Coins1", shop.gameObject);
        shop.coins2 = Play.Add<TextExtender>("Coins2", shop.gameObject);
        shop.coins3 = Play.Add<TextExtender>("Coins3", shop.gameObject);
        shop.addCoinsPlusButton = new GameObject("AddCoins");
        shop.settingsSubMenuBackButton = new GameObject("SettingsBack");

        shop.menuController = Play.Add<MenuController>("MenuController");
        shop.menuController.menus.videoForCoins = Play.Object("VideoForCoins", menus);
        // The first world is left empty. Only index 1, chosen by currentWorld, gets a level menu.
        shop.menuController.worlds = new[] { new MenuController.World(), new MenuController.World() };
        shop.menuController.worlds[1].levelMenu = Play.Object("LevelMenu", menus);
        return shop;
    }

    [Fact]
    public void ShopShowsPricesAndLabelsAndHidesTheMenuButtonsWhileOpen()
    {
        SetInAppPricesToButtons shop = Shop("Menu");

        shop.gameObject.SetActive(true);
        Assert.Equal("4,99 €", shop.inAppButton2Text.text);
        Assert.Equal("Most popular", shop.mostPopular.text);
        Assert.Equal(" + Remove ads", shop.removeAds2.text);
        // The coin amount is not set by the test, so the shop supplies this label itself.
        Assert.Equal("2300 coins", shop.coins3.text);
        Assert.False(shop.addCoinsPlusButton.activeSelf);
        Assert.False(shop.settingsSubMenuBackButton.activeSelf);

        // Disabling the shop shows the two hidden buttons again.
        shop.gameObject.SetActive(false);
        Assert.True(shop.addCoinsPlusButton.activeSelf);
        Assert.True(shop.settingsSubMenuBackButton.activeSelf);
    }

    [Fact]
    public void BackWhenNotBoughtOffersCoinsForAVideo()
    {
        SetInAppPricesToButtons shop = Shop("Menu");
        // The flag is set after Shop but before the shop is enabled and back is pressed.
        GeneralSettings.isInAppBought = false;
        shop.gameObject.SetActive(true);

        shop.InAppBackButtonAction();

        Assert.True(shop.menuController.menus.videoForCoins.activeSelf);
        // Without a purchase, back opens the video offer and does not open the level menu.
        Assert.False(shop.menuController.worlds[1].levelMenu.activeSelf);
    }

    [Fact]
    public void BackWhenBoughtShowsTheWorldsLevelsOrResumesTheLevel()
    {
        GeneralSettings.isInAppBought = true;
        SetInAppPricesToButtons shop = Shop("Menu");
        shop.gameObject.SetActive(true);
        shop.InAppBackButtonAction();
        Assert.True(shop.menuController.worlds[1].levelMenu.activeSelf);

        // A second shop is built in a level scene. Its back must resume the game there instead of
        // opening the level menu.
        shop = Shop("Level 3");
        shop.gameObject.SetActive(true);
        GameControllerBaseClass gameController = new GameObject("GameController").AddComponent<GameControllerBaseClass>();
        // The controller uses the same MenuManager as the shop's parent, so both switch the same
        // current menu.
        gameController.menuManager = shop.transform.parent.gameObject.GetComponent<MenuManager>();
        gameController.menus.game = Play.Object("Game");
        shop.InAppBackButtonAction();
        Assert.True(gameController.menus.game.activeSelf);
        // Only the Menu scene's buttons are hidden while the shop is open.
        Assert.True(shop.addCoinsPlusButton.activeSelf);
        // Static settings outlive the test, so this test resets the flag for the tests after it.
        GeneralSettings.isInAppBought = false;
    }
}
