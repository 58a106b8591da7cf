using UnityEngine;

/// <summary>
/// Character definition asset listed by the upgrades menu through GameManager.
/// </summary>
[CreateAssetMenu(fileName = "NewCharacter", menuName = "Characters")]
public class Characters : ScriptableObject
{
    public GameObject playableCharacter;
    public Sprite image;
    /// <summary>
    /// "new" hides UnityEngine.Object.name so this field holds the display name.
    /// </summary>
    public new string name;
}
