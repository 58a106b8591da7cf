/*
 * World-space bar that shows a defense fraction and, each frame, copies the camera's rotation and
 * follows target plus offset.
 */
using UnityEngine;
using UnityEngine.UI;


public class FloatingDefenseBar : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Camera camera;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 offset;

    public void UpdateDefenseBar(float currentValue, float maxValue)
    {
        // Fraction of max, so 30 of 100 gives 0.3.
        slider.value = currentValue / maxValue;
    }

    void Update()
    {
        transform.rotation = camera.transform.rotation;
        transform.position = target.position + offset;
    }
}
