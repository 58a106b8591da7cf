/*
 * Polls the shared connection state each frame. When the connection is lost, it sends the player
 * from the profile or points screen back to login, ends the session and clears the typed
 * credentials.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeMenuOnDisconnect : MonoBehaviour
{
    public GameObject profileMenu;
    public GameObject pointsMenu;
    public GameObject loginMenu;
    public InputField username;
    public InputField password;
    public Text info;

    void Update()
    {
        if(!ConnectionChecker.Instance.IsConnected)
        {
            // Gating on these panels makes the reset run once per disconnect, because after it
            // both are hidden and later frames skip it.
            if(profileMenu.activeSelf || pointsMenu.activeSelf)
            {
                profileMenu.SetActive(false);
                pointsMenu.SetActive(false);
                loginMenu.SetActive(true);
                SessionManager.Instance.Logout();
                username.text = "";
                password.text = "";
                info.text = "Se perdio la conexion con el servidor.";
            }
                
        }
    }
}
