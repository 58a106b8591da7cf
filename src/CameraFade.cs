/*
 * Moves the alpha of a CanvasGroup toward 1 or 0 in a coroutine, one step per frame, stopping once
 * it reaches the target.
 */
using System.Collections;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public CanvasGroup fadeCanvasGroup;
    public float fadeSpeed = 1f;

    public void FadeIn()
    {
        StartCoroutine(Fade(1f));
    }

    public void FadeOut()
    {
        StartCoroutine(Fade(0f));
    }

    IEnumerator Fade(float targetAlpha)
    {
        while (!Mathf.Approximately(fadeCanvasGroup.alpha, targetAlpha))
        {
            // MoveTowards never overshoots, so with fadeSpeed 1 a fade from 0 to 1 takes about one
            // second.
            fadeCanvasGroup.alpha = Mathf.MoveTowards(fadeCanvasGroup.alpha, targetAlpha, fadeSpeed * Time.deltaTime);
            yield return null;
        }
    }
}
