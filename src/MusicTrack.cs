using UnityEngine;

/// <summary>
/// One named entry of MusicLibrary.tracks.
/// </summary>
[System.Serializable]
public class MusicTrack
{
    public string trackName;
    public AudioClip clip;
}
