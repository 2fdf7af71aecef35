/*
 * Jitters the camera's local position randomly around the spot it held when enabled for as long as
 * shake is positive. Each frame, shake counts down by frame time times decreaseFactor, and when it
 * runs out the camera snaps back to that spot.
 */
using UnityEngine;
 
public class CameraShake : MonoBehaviour {
    public Transform camTransform;
    public float shakeAmount = 0.7f;
    public float shake;
    public float decreaseFactor = 1.0f;
    private Vector3 originalPos;

    void Awake()     {
        if (camTransform == null) {
            camTransform = this.GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()     {
        originalPos = camTransform.localPosition;
    }

    void Update()     {
        // With shake 1 and decreaseFactor 1 the jitter lasts about one second, each frame offset
        // by a random point within radius shakeAmount.
        if (shake > 0) {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shake -= Time.deltaTime * decreaseFactor;
        } else  {
            shake = 0.0f;
            camTransform.localPosition = originalPos;
        }
    }
}
