using System;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine host's part. It registers the scenes, loads the title scene and
/// runs a frame after each command read from standard input, until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Project.Setup();
        SceneManager.LoadScene("Menu");
        UnityEngine.Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
        // As the engine does on a normal quit.
        UnityEngine.PlayerPrefs.Save();
    }
}
