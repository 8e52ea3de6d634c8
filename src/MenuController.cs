/*
 * Menu scene controller holding its menu objects; ShowMainMenu passes mainMenu to
 * MenuManager.ShowMenu, which hides whatever menu is current before showing it.
 */
using UnityEngine;

namespace Lanredor.MenuScene
{
    public class MenuController : MonoBehaviour
    {
        public Menus menus = new Menus();
        public World[] worlds;
        public MenuManager menuManager;

        public void ShowMainMenu()
        {
            // A null mainMenu still hides the current menu, then throws.
            menuManager.ShowMenu(menus.mainMenu);
        }

        [System.Serializable]
        public class Menus
        {
            public GameObject mainMenu;
            public GameObject world;
            public GameObject settingsSub;
            public GameObject videoForCoins;
        }

        [System.Serializable]
        public class World
        {
            public GameObject levelMenu;
        }
    }
}
