/*
 * Polls the server with a GET request in a loop and raises a static event whenever reachability
 * flips between up and down. One instance is kept across scene loads through the Instance
 * singleton. Each check waits for its request, with a 5 second timeout, then pauses CheckInterval
 * seconds, so with the defaults checks are about 5 to 10 seconds apart.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ConnectionChecker : MonoBehaviour
{
    public static ConnectionChecker Instance;
    public delegate void ConnectionStatusChanged(bool isConnected);
    public static event ConnectionStatusChanged OnConnectionStatusChanged;
    public string ServerURL = "http://localhost:3010/players/";
    public float CheckInterval = 5f;
    public bool IsConnected { get; private set; }

    private bool _lastConnectionStatus = false; // Para evitar notificaciones redundantes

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

    private void Start()
    {
        // Ensure the initial status is set to false and notify subscribers
        IsConnected = false;
        _lastConnectionStatus = IsConnected;
        // Subscribers get an initial false before the first check, so they start from disconnected
        // even if the server is up.
        OnConnectionStatusChanged?.Invoke(IsConnected);

        StartCoroutine(CheckConnectionRoutine());
    }

    private System.Collections.IEnumerator CheckConnectionRoutine()
    {
        while (true)
        {
            yield return StartCoroutine(CheckConnection());
            yield return new WaitForSeconds(CheckInterval);
        }
    }

    private System.Collections.IEnumerator CheckConnection()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(ServerURL))
        {
            request.timeout = 5;
            yield return request.SendWebRequest();

            // Any completed request counts as connected; connection errors, HTTP error codes and
            // timeouts do not.
            bool currentStatus = request.result == UnityWebRequest.Result.Success;

            if (currentStatus != _lastConnectionStatus)
            {
                _lastConnectionStatus = currentStatus;
                IsConnected = currentStatus;
                OnConnectionStatusChanged?.Invoke(currentStatus);
            }

            IsConnected = currentStatus;
        }
    }
}
