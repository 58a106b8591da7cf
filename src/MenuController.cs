/*
 * Handles the profile button: the main menu closes, then the profile opens only with an active
 * session and a live connection, and otherwise the login menu opens.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject profileMenu;
    public GameObject loginMenu;
    public GameObject mainMenu;

    public void OnProfileButtonPressed()
    {
        mainMenu.SetActive(false);
        if (SessionManager.Instance.IsLoggedIn && ConnectionChecker.Instance.IsConnected)
        {
            profileMenu.SetActive(true);
        }
        else
        {
            loginMenu.SetActive(true);
        }
    }
}
