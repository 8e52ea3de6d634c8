using UnityEngine;
using UnityEngine.UI;

public static class HelperClass
{
    public static bool ContainsExtension(this string source, string value)
    {
        return source.Contains(value);
    }

    /// <summary>
    /// Flips every button under menu but except (null: none), so a second call undoes the first.
    /// </summary>
    public static void EnableOrDisableButtonsInteractivityInMenu(GameObject menu, Button except)
    {
        foreach (Button button in menu.GetComponentsInChildren<Button>(true))
        {
            if (button != except)
                button.interactable = !button.interactable;
        }
    }
}
