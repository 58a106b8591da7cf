/*
 * Bobs the object vertically around the position it had in Start.
 */
using UnityEngine;

public class FloatingEffect : MonoBehaviour
{
    [SerializeField] private float amplitude = 0.5f;
    [SerializeField] private float frequency = 1f;

    private Vector3 startPos;

    void Start()
    {
        startPos = transform.position;
    }

    void Update()
    {
        // The offset stays within ±amplitude, and a frequency of 1 gives one cycle about every
        // 6.28 seconds.
        float newY = Mathf.Sin(Time.time * frequency) * amplitude;
        transform.position = startPos + new Vector3(0, newY, 0);
    }
}
