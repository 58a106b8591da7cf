using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The user's input, one command a line, each followed by one frame: scene, click, type, slide,
/// key, hold, release, mouse, wait and quit.
/// </summary>
public static class Commands
{
    /// <summary>Returns false on quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string first = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        switch (command)
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(Number(first));
                return true;
            case "scene":
                SceneManager.LoadScene(first);
                break;
            case "click":
                Find<Button>(first)?.onClick.Invoke();
                break;
            case "type":
                InputField field = Find<InputField>(first);
                if (field != null) field.text = rest;
                break;
            case "slide":
                Slider slider = Find<Slider>(first);
                if (slider != null) slider.value = Number(rest);
                break;
            case "key":
            case "hold":
            case "release":
                if (!Enum.TryParse(first, out KeyCode key)) Console.WriteLine("No key " + first);
                else if (command == "key") Input.Press(key);
                else if (command == "hold") Input.Hold(key);
                else Input.Release(key);
                break;
            case "mouse":
                Input.MoveMouse(Number(first), Number(rest));
                break;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command " + command);
                break;
        }
        Engine.Frame();
        return true;
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Only what is on screen, an active object, can be clicked or typed into.</summary>
    private static T Find<T>(string name) where T : Component
    {
        T found = GameObject.Find(name)?.GetComponent<T>();
        if (found == null) Console.WriteLine($"No {typeof(T).Name} {name} on screen");
        return found;
    }
}
