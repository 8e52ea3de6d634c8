using Lanredor.MenuScene;
using UnityEngine;

/// <summary>
/// The level's controller, on the object named "GameController".
/// </summary>
public class GameControllerBaseClass : MonoBehaviour
{
    public Menus menus = new Menus();
    public MenuManager menuManager;

    public void ResumeGame()
    {
        menuManager.ShowMenu(menus.game);
    }

    [System.Serializable]
    public class Menus
    {
        //the play screen
        public GameObject game;
        public GameObject videoForCoins;
    }
}
