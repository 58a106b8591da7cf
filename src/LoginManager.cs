/*
 * Runs the login flow. Login checks that both fields are filled, then starts a coroutine that asks
 * the server for a player id and fetches that player's record. The record is parsed with
 * JsonUtility, and on success the User goes to SessionManager and BGamesData and the login panel
 * is swapped for the profile panel. An error at any stage ends the flow with a message in
 * resultText. SessionManager.Instance must already exist, and profileMenu needs a child named
 * ProfileInfo carrying a Text.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    public InputField nameInput;
    public InputField passwordInput;
    public Text resultText;
    public GameObject loginMenu;
    public GameObject profileMenu;

    private string baseUrl = "http://localhost:3010/player";


    public void Login()
    {
        string name = nameInput.text;
        string password = passwordInput.text;

        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
        {
            resultText.text = "Por favor ingrese nombre y password.";
            return;
        }

        StartCoroutine(LoginCoroutine(name, password));
    }

    private IEnumerator LoginCoroutine(string name, string password)
    {

        // Name and password travel as escaped path segments, so slashes or spaces in them cannot
        // split or break the path.
        string loginUrl = baseUrl + "/" + UnityWebRequest.EscapeURL(name) + "/" + UnityWebRequest.EscapeURL(password);
        using (UnityWebRequest loginRequest = UnityWebRequest.Get(loginUrl))
        {
            yield return loginRequest.SendWebRequest();

            if (loginRequest.result == UnityWebRequest.Result.ConnectionError || loginRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                resultText.text = "Usuario y/o password incorrectos. Error de conexion con el servidor.";
                Debug.Log("Error: " + loginRequest.error);
            }
            else
            {
                string loginResponseText = loginRequest.downloadHandler.text;
                Debug.Log("Respuesta de login: " + loginResponseText);

                // The body must be a bare integer such as 7; anything else, including a JSON
                // object, is treated as a failed login.
                if (int.TryParse(loginResponseText, out int userId))
                {
                    Debug.Log($"Usuario autenticado con ID: {userId}");
                    // Because this waits on the fetch, the input fields are cleared only after the
                    // whole flow ends.
                    yield return StartCoroutine(FetchUserData(userId));
                }
                else
                {
                    resultText.text = "Login fallido. Usuario o password incorrectos.";
                }
            }

            nameInput.text = "";
            passwordInput.text = "";
        }
    }

    private IEnumerator FetchUserData(int userId)
    {
        string userUrl = $"http://localhost:3010/players/{userId}";
        using (UnityWebRequest userRequest = UnityWebRequest.Get(userUrl))
        {
            yield return userRequest.SendWebRequest();

            if (userRequest.result == UnityWebRequest.Result.ConnectionError || userRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                resultText.text = "Error al obtener datos del usuario, revise la conexion.";
                Debug.Log("Error: " + userRequest.error);
                yield break;
            }

            string userResponseText = userRequest.downloadHandler.text;
            Debug.Log("Datos del usuario: " + userResponseText);

            try
            {
                // Envolver userResponseText en un objeto para poder ser analizado por JsonUtility
                string wrappedResponse = "{\"users\":" + userResponseText + "}";
                UserArrayWrapper userList = JsonUtility.FromJson<UserArrayWrapper>(wrappedResponse);

                // A null wrapper or an empty array such as [] shows "not found" instead of
                // throwing.
                if (userList != null && userList.users != null && userList.users.Length > 0)
                {
                    User user = userList.users[0]; // Obtén el primer usuario si hay alguno
                    resultText.text = $"Bienvenido, {user.name}! \nEdad: {user.age} \nMail: {user.email}";
                    Debug.Log($"ID={user.id_players}, Nombre={user.name}, Email={user.email}");
                // Session state is set first so that IsLoggedIn is true at the check below, and
                // OnLoginStatusChanged listeners run before the menus switch.
                SessionManager.Instance.Login(user.name);
                    
                BGamesData.SetBGPlayer(user);
                
                if (SessionManager.Instance.IsLoggedIn)
                {
                    loginMenu.SetActive(false);
                    profileMenu.SetActive(true);
                    // Lookup is by child name. If ProfileInfo is absent, the resulting exception
                    // is caught below and reported as a data processing error.
                    Text profileInfo = profileMenu.transform.Find("ProfileInfo").GetComponent<Text>();
                    profileInfo.text = resultText.text;

                    resultText.text = "";
                }
                }
                else
                {
                    Debug.LogWarning("El array de usuarios está vacío.");
                    resultText.text = "Usuario no encontrado.";
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error al analizar los datos del usuario: " + e.Message);
                Debug.LogError("Datos recibidos: " + userResponseText);
                resultText.text = "Error al procesar los datos del usuario.";
            }
        }
    }
    /// <summary>
    /// Receives the parsed array; the field name must stay users to match the key wrapped around
    /// the response.
    /// </summary>
    [System.Serializable]
    public class UserArrayWrapper
    {
        public User[] users;
    }
}
