using UnityEngine;

public class ProfileMenuController : MonoBehaviour
{
    public GameObject mainMenu;  // Menú principal para retornar
    public GameObject profile; 

    /// <summary>
    /// Ends the session and switches menus. BGamesData.bGamesUser is left as it was.
    /// </summary>
    public void OnLogoutButtonPressed()
    {
        SessionManager.Instance.Logout();
        profile.SetActive(false);
        mainMenu.SetActive(true);  // Volver al menú principal
    }
}
