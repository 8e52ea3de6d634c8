/*
 * Handles the rate-us window's buttons in the menu. Rating locks the menu buttons, records the
 * rating in GeneralSettings and PlayerPrefs, opens the store page and plays the thank-you
 * animation. When the animation ends, CloseRateUsWindow returns to the world menu with its
 * settings panel or to the main menu, then makes the paired button call.
 */
using UnityEngine;
using System.Collections;
using Lanredor.MenuScene;

public class RateUs : MonoBehaviour
{
	public Animator thankYouAnimation;

	public MenuController gameControllerMenu;
    public MenuManager menuManagerScript;

    public void RemindMeLater()
    {
        if (Variables.settingsWorlds)
        {
            // Returns to the settings panel over the world menu when settings were opened there,
            // otherwise to the main menu when opened from the levels; with neither flag set,
            // nothing is shown.
            menuManagerScript.ShowMenu(gameControllerMenu.menus.world);
            menuManagerScript.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (Variables.settingsLevels)
        {
            gameControllerMenu.ShowMainMenu();
        }
    }

	public void RateUsButton()
	{
        HelperClass.EnableOrDisableButtonsInteractivityInMenu(gameObject, null);

        GeneralSettings.isGameRated = 0;

        PlayerPrefs.SetInt("remindMeLater", 0);
        PlayerPrefs.Save();

        Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidNativeFunctions.GetAppInfo().packageName);

        StartCoroutine("WaitForThankYouAnimation");
	}

    IEnumerator WaitForThankYouAnimation()
    {
        thankYouAnimation.Play(Animator.StringToHash("Base Layer.CoinsWinAnimation"), -1, 0f);

        // Yields once before reading the state so that Play has taken effect, then waits until one
        // full pass, a normalizedTime of 1, has run.
        do
        {
            yield return null;

        } while (thankYouAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

        CloseRateUsWindow();
    }

    public void ClickOnExitRateUs()
    {
        // Nothing locked the buttons here, so the window closes without the unlock.
        RemindMeLater();
    }

	public void CloseRateUsWindow()
	{
        if (Variables.settingsWorlds)
        {
            menuManagerScript.ShowMenu(gameControllerMenu.menus.world);
            menuManagerScript.EnableObject(gameControllerMenu.menus.settingsSub);
        }
        else if (Variables.settingsLevels)
        {
            gameControllerMenu.ShowMainMenu();
        }

        HelperClass.EnableOrDisableButtonsInteractivityInMenu(gameObject, null);
	}
}
