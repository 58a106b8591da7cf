/*
 * Level exit that shows a prompt while a Player-tagged collider is inside the trigger, and
 * pressing F starts the next level. The next level is the active scene's name parsed as an integer
 * plus one, so "3" leads to scene "4" and music "Level4". Leaving the trigger hides all messages
 * and ends the prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Portal : MonoBehaviour
{
    private string nextLevelName;
    private bool isPlayerNear = false;



    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerNear = true;

            MessageManager messageManager = FindObjectOfType<MessageManager>();
            if (messageManager != null)
            {
                string messageText = "Press F to enter the next level";
                messageManager.ShowInteractionMessage(messageText);
            }

        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerNear = false;

            MessageManager messageManager = FindObjectOfType<MessageManager>();
            if (messageManager != null)
            {
                messageManager.HideAllMessages();
            }
        }
    }

    private void LoadNextLevel()
    {
        if (CanvasController.instance != null)
        {
            CanvasController.instance.ShowLoadingPanel(); 
        }
        else
        {
            Debug.LogWarning("No se encontró el CanvasController en la escena.");
        }
        SceneLoader sceneLoader = FindObjectOfType<SceneLoader>();
        string levelStringIndex = SceneManager.GetActiveScene().name;
        // int.Parse throws a FormatException for any scene name that is not an integer.
        int levelIndex = int.Parse(levelStringIndex);
        levelIndex++;
        levelStringIndex = levelIndex.ToString();
        string nextLevelMusicName =  "Level"+levelStringIndex;
        sceneLoader.LoadSceneWithDelay(levelStringIndex, 6f);
        MusicManager.Instance.PlayMusic(nextLevelMusicName, .5f);
    }
    private void Update()
    {
        // Polled each frame because the trigger callbacks only set isPlayerNear, so pressing F
        // outside the trigger does nothing.
        if (isPlayerNear && Input.GetKeyDown(KeyCode.F))
        {
            LoadNextLevel();
        }
    }

}
