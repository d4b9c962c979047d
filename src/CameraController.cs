/*
 * Moves the camera along x by a requested offset while keeping it between MinX and MaxX. Each Move
 * call eases toward the target with Mathf.SmoothDamp, using CameraSpeed as the smoothing time.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private Transform _transform;
    public float MaxX = 18;
    public float MinX = -18;
    public float CameraSpeed = 0.3f;
    private void Start()
    {
        // Move reads this cached transform, so Start must have run before the first Move call.
        _transform = transform;
    }
    public void Move(float x)
    {
        Vector3 pos = _transform.position;
        // Velocity restarts at zero on every call, so no smoothing momentum carries over between
        // frames. Each call moves only part of the way toward its target.
        float velocity = 0;
        if (x < 0)
        {
            // If the step would pass the left limit, the camera eases toward MinX instead.
            // Example: pos.x = -17 and x = -2 gives -19, which is below -18, so the target becomes
            // -18.
            if (pos.x + x < MinX)
            {
                pos.x = Mathf.SmoothDamp(pos.x, MinX, ref velocity, CameraSpeed);
                _transform.position = pos;
                return;
            }
        }
        else
        {
            if (x > 0)
            {
                if (pos.x + x > MaxX)
                {
                    pos.x = Mathf.SmoothDamp(pos.x, MaxX, ref velocity, CameraSpeed);
                    _transform.position = pos;
                    return;
                }
            }
        }
        pos.x = Mathf.SmoothDamp(pos.x, pos.x + x, ref velocity, CameraSpeed);
        _transform.position = pos;
    }
}
