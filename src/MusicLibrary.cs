using UnityEngine;

public class MusicLibrary : MonoBehaviour
{
    public MusicTrack[] tracks;

    /// <summary>
    /// The name must match exactly, including case. The first match wins, and null comes back when
    /// none matches.
    /// </summary>
    public AudioClip GetClipFromName(string trackName)
    {
        foreach (MusicTrack track in tracks)
        {
            if (track.trackName == trackName)
            {
                return track.clip;
            }
        }

        //Si no se encuentra el track, regresa nada.
        return null; 
    }
}
