using UnityEngine;

/// <summary>
/// Keeps the camera at its starting offset from the target, moving toward it a little each frame,
/// so a change of target pans the view.
/// </summary>
public class camFollow : MonoBehaviour
{
    public Transform target;
    private const float smoothSpeed = 5f;
    private Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, target.position + offset, smoothSpeed * Time.deltaTime);
    }
}
