using UnityEngine;

namespace Lanredor.MenuScene
{
    /// <summary>
    /// Shows one menu at a time; EnableObject shows an object over the current menu.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        //the menu shown when the scene starts
        public GameObject currentMenu;

        public void ShowMenu(GameObject menu)
        {
            if (currentMenu != null)
                currentMenu.SetActive(false);

            currentMenu = menu;
            currentMenu.SetActive(true);
        }

        public void EnableObject(GameObject objectToEnable)
        {
            objectToEnable.SetActive(true);
        }
    }
}
