/*
 * World-space health bar that shows current over max and, each frame, matches the camera's
 * rotation and follows target plus offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingHealthBar : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Camera camera;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 offset;

    public void UpdateHealthBar(float currentValue, float maxValue)
    {
        slider.value = currentValue / maxValue;
    }

    public void SetCamera(Camera cam)
    {
        // EnemyHealth passes Camera.main here in its Start.
        camera = cam;
    }
    void Update()
    {
        transform.rotation = camera.transform.rotation;
        transform.position = target.position + offset;
    }
}
