using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level's messages: interaction prompts (shop items, portal), picked-up items and
/// earned skill points, each on its own panel.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public GameObject interactionPanel;
    public Text interactionText;
    public GameObject itemPanel;
    public Text itemNameText;
    public Text itemDescriptionText;
    public GameObject skillPanel;
    public Text skillText;
    public float hideDelay = 2f;

    private GameObject currentMessage;
    private Coroutine hideRoutine;

    /// <summary>
    /// Stays until HideAllMessages or HideCurrentMessageAfterDelay, since the caller knows when
    /// the player walks away.
    /// </summary>
    public void ShowInteractionMessage(string message)
    {
        interactionText.text = message;
        Show(interactionPanel);
    }

    /// <summary>
    /// The item is used up on pickup, so nothing tells when to hide it: it hides by itself.
    /// </summary>
    public void ShowItemMessage(string name, string description)
    {
        itemNameText.text = name;
        itemDescriptionText.text = description;
        Show(itemPanel);
        HideCurrentMessageAfterDelay();
    }

    public void ShowSkillMessage(string playerName, string weaponName)
    {
        skillText.text = $"+1 skill point for {playerName} \n+1 skill point for {weaponName}";
        Show(skillPanel);
        HideCurrentMessageAfterDelay();
    }

    public void HideCurrentMessageAfterDelay()
    {
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
        }
        hideRoutine = StartCoroutine(HideAfterDelay(currentMessage));
    }

    public void HideAllMessages()
    {
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
            hideRoutine = null;
        }
        interactionPanel.SetActive(false);
        itemPanel.SetActive(false);
        skillPanel.SetActive(false);
    }

    /// <summary>
    /// Texts are set before their panel shows, so the screen never shows the previous message.
    /// </summary>
    private void Show(GameObject panel)
    {
        panel.SetActive(true);
        currentMessage = panel;
    }

    private IEnumerator HideAfterDelay(GameObject panel)
    {
        yield return new WaitForSeconds(hideDelay);
        panel.SetActive(false);
        hideRoutine = null;
    }
}
