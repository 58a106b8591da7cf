/*
 * Tracks whether a player is logged in and under which name, through one Instance kept across
 * scene loads. Login and Logout set both properties before raising OnLoginStatusChanged with the
 * new state, so listeners read consistent values.
 */
using System;
using UnityEngine;

public class SessionManager : MonoBehaviour
{
    public static SessionManager Instance;
    public static event Action<bool> OnLoginStatusChanged;
    public string Username { get; private set; }
    public bool IsLoggedIn { get; private set; } = false;
    public void Login(string username)
    {
        IsLoggedIn = true;
        Username = username;
        OnLoginStatusChanged?.Invoke(IsLoggedIn);
    }

    public void Logout()
    {
        IsLoggedIn = false;
        Username = string.Empty;
        OnLoginStatusChanged?.Invoke(IsLoggedIn);
    }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
