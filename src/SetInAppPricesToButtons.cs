/*
 * Fills an in-app purchase panel with store prices and LanguageManager label texts each time it is
 * enabled, and handles the panel's back button. In scenes where ContainsExtension matches the
 * active scene name with "Menu", the add-coins plus button and the settings back button are hidden
 * while the panel is enabled and shown again in OnDisable. The back action depends on
 * GeneralSettings.isInAppBought. When it is true, the action shows the current world's level menu
 * or resumes the level. When it is false, it opens a video-for-coins menu instead. Words is a
 * serializable holder for a string list.
 */
using Lanredor.MenuScene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetInAppPricesToButtons : MonoBehaviour
{
    public Text inAppButton1Text;
    public Text inAppButton2Text;
    public Text inAppButton3Text;
    
    public GameObject addCoinsPlusButton;
    public GameObject settingsSubMenuBackButton;
    public MenuController menuController;

    public TextExtender mostPopular;
    public TextExtender removeAds1;
    public TextExtender removeAds2;
    public TextExtender coins1;
    public TextExtender coins2;
    public TextExtender coins3;

    /// <summary>
    /// The spaces in these constants are part of the label, so coins1value plus the coins text
    /// reads "150 " followed by that text.
    /// </summary>
    const string coins1value = "150 ";
    const string coins2value = "1000 ";
    const string coins3value = "2300 ";
    const string plusSymbol = " + ";
    
    void OnEnable()
    {
        inAppButton1Text.text = GeneralSettings.smallCoinsPackPrice;
        inAppButton2Text.text = GeneralSettings.mediumCoinsPackPrice;
        inAppButton3Text.text = GeneralSettings.largeCoinsPackPrice;

        if (SceneManager.GetActiveScene().name.ContainsExtension("Menu"))
        {
            addCoinsPlusButton.SetActive(false);
            settingsSubMenuBackButton.SetActive(false);
        }

        mostPopular.Set(LanguageManager.inAppMostPopular);
        removeAds1.Set(plusSymbol + LanguageManager.inAppRemoveAds);
        removeAds2.Set(plusSymbol + LanguageManager.inAppRemoveAds);
        coins1.Set(coins1value + LanguageManager.inAppCoins);
        coins2.Set(coins2value + LanguageManager.inAppCoins);
        coins3.Set(coins3value + LanguageManager.inAppCoins);
    }
    
    /// <summary>
    /// Undoes the hiding done in OnEnable, using the same scene-name test.
    /// </summary>
    void OnDisable()
    {
        if (SceneManager.GetActiveScene().name.ContainsExtension("Menu"))
        {
            addCoinsPlusButton.SetActive(true);
            settingsSubMenuBackButton.SetActive(true);
        }
    }

    public void InAppBackButtonAction()
    {
        if (GeneralSettings.isInAppBought)
        {
            string sceneName = SceneManager.GetActiveScene().name;

            if (sceneName.ContainsExtension("Menu"))
            {
                // The panel must be a child of the object that carries MenuManager.
                GameObject menuManager = transform.parent.gameObject;
    
                // GeneralSettings.currentWorld must be a valid index into menuController.worlds.
                menuManager.GetComponent<MenuManager>().ShowMenu(menuController.worlds[GeneralSettings.currentWorld].levelMenu);
            }
            else if (sceneName.ContainsExtension("Level"))
            {
                // GameObject.Find returns null when no active object is named "GameController",
                // and the GetComponent call would then throw.
                GameControllerBaseClass gameController = GameObject.Find("GameController").GetComponent<GameControllerBaseClass>();
                gameController.ResumeGame();
            }
        }
        else
        {
            string sceneName = SceneManager.GetActiveScene().name;
            GameObject menuManager = transform.parent.gameObject;

            if (sceneName.ContainsExtension("Menu"))
            {
                menuManager.GetComponent<MenuManager>().ShowMenu(menuController.menus.videoForCoins);
            }
            else if (sceneName.ContainsExtension("Level"))
            {
                GameControllerBaseClass gameController = GameObject.Find("GameController").GetComponent<GameControllerBaseClass>();
                menuManager.GetComponent<MenuManager>().ShowMenu(gameController.menus.videoForCoins);
            }
        }
    }
}

[System.Serializable]
public class Words
{
    public List<string> xml;
}
