/*
 * Shows a green or red status sprite for the combined server connection and login state. It
 * listens to both static status events while enabled and refreshes once at Start. It ends the
 * session whenever a logged-in player is reported disconnected.
 */
using UnityEngine;
using UnityEngine.UI;

public class bGamesStatusUI : MonoBehaviour
{
    public Image statusImage;
    public Sprite green, red;

    void OnEnable()
    {
        SessionManager.OnLoginStatusChanged += UpdateConnectionUI;
        // Both events feed one handler, which treats the bool as the connection flag whichever
        // event sent it.
        ConnectionChecker.OnConnectionStatusChanged += UpdateConnectionUI;
    }
    void OnDisable()
    {
        // Unsubscribing here keeps the static events from calling a disabled or destroyed
        // instance.
        SessionManager.OnLoginStatusChanged -= UpdateConnectionUI;
        ConnectionChecker.OnConnectionStatusChanged -= UpdateConnectionUI;
    }

    void Start()
    {
        bool isConnected = ConnectionChecker.Instance.IsConnected; 
        UpdateConnectionUI(isConnected);
    }

    void UpdateConnectionUI(bool isConnected)
    {
        Debug.Log("current connection status: " + isConnected);
        Debug.Log("current session status: " + SessionManager.Instance.IsLoggedIn);
        // Check if the session is active and the connection is established
        if (isConnected && SessionManager.Instance.IsLoggedIn)
        {
            Debug.Log("Conexión establecida");
            statusImage.sprite = green;
        }
        // If the session is active but the connection is lost, log out
        else
        {
            if(SessionManager.Instance.IsLoggedIn)
            {
                SessionManager.Instance.Logout();
            }
            Debug.Log("Se perdió la conexión");
            statusImage.sprite = red;
        }
    }
}
