using UnityEngine;

/// <summary>
/// The level's canvas. Each level scene has its own, which takes the static instance on Awake.
/// </summary>
public class CanvasController : MonoBehaviour
{
    public static CanvasController instance;

    public GameObject loadingPanel;

    void Awake()
    {
        instance = this;
    }

    public void ShowLoadingPanel()
    {
        loadingPanel.SetActive(true);
    }
}
