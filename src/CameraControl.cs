/*
 * Each physics step, eases the camera so the target sits at the viewport centre, shifted by
 * offset.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public float dampTime;
    public Vector3 offset;

    Vector3 velocity;
    public Transform target;

    void FixedUpdate()
    {
        if (target == null)
        { return; }
        // Finds the world point at screen centre at the target's depth; the gap from it to the
        // target, minus offset, is the displacement SmoothDamp eases toward.
        transform.position = Vector3.SmoothDamp(transform.position, transform.position + (target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, GetComponent<Camera>().WorldToViewportPoint(target.transform.position).z))) - offset, ref velocity, dampTime);
    }
}
