/*
 * Polls the keyboard each frame to drive the login panel: Return fires the submit button's click
 * listeners, and Escape hides the login panel and shows the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeInput : MonoBehaviour
{
    EventSystem system;
    public Button submitButton;
    [SerializeField] private GameObject bGamesLogin;
    [SerializeField] private GameObject mainMenu;

    void Start()
    {
        system = EventSystem.current;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            // Invoking onClick runs its listeners directly, with no real click on the button.
            submitButton.onClick.Invoke();
            Debug.Log("login button pressed");
        }
        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            bGamesLogin.SetActive(false);
            mainMenu.SetActive(true);
        }
    }
}
